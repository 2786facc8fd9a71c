/*
 * Two bases for conditions on activity states. The non-generic one holds the required state and
 * re-checks on every activity state change. The generic one is satisfied when ActivitiesUtil finds
 * an id for entity type T in that state.
 */
using CyveVik.Activities.Model;
using CyveVik.Activities.Model.Enumerations;
using CyveVik.Activities.Model.Interfaces;
using CyveVik.Activities.Model.Utils;
using PrinoNo.CoreLib.Components.Conditions;

namespace CyveVik.Activities.Components.Conditions
{
    public abstract class BaseActivityStateCondition<T> : BaseActivityStateCondition where T : class, IActivityEntity, new()
    {
        protected override bool IsConditionRespected()
        {
            // Only whether an id was found matters; the id itself is discarded.
            return ActivitiesUtil.FindActivityId<T>(_activityState).HasValue;
        }
        
    }
    
    public abstract class BaseActivityStateCondition : BaseConditionChecker
    {
        #region Fields

        [UnityEngine.SerializeField] protected ActivityState _activityState = ActivityState.Running;

        #endregion



        #region Data processing

        protected override void AddHandlersImpl()
        {
            ActivitiesStatesModel.OnActivityStateChanged += ActivityStateChangedHandler;
        }

        protected override void RemoveHandlersImpl()
        {
            ActivitiesStatesModel.OnActivityStateChanged -= ActivityStateChangedHandler;
        }

        #endregion



        #region Handlers

        /// <summary>
        /// The id and both states are ignored. A change to any activity, even an unrelated one,
        /// re-checks the condition, and IsConditionRespected then reads the model directly.
        /// </summary>
        private void ActivityStateChangedHandler(int id, ActivityState oldState, ActivityState newState)
        {
            UpdateStateImpl();
        }

        #endregion
    }
}
