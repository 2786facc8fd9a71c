/*
 * A condition that holds while one activity, chosen by id, is in the state set on the base class.
 * That state is Running by default.
 */
using UnityEngine;
using CyveVik.Activities.Model;
using CyveVik.Activities.Model.EnumAttributes;
using PrinoNo.EnumLib.Model.Interfaces;

namespace CyveVik.Activities.Components.Conditions
{
    public class ActivityStateCondition : BaseActivityStateCondition, IWithEnum
    {
        #region Fields

        [ActivityEnum]
        [SerializeField] private int _activityId;

        #endregion



        #region Main logic

        protected override bool IsConditionRespected()
        {
            // This is an exact match, so an activity in PreparingToRun does not satisfy a Running
            // requirement.
            return ActivitiesStatesModel.GetActivityState(_activityId) == _activityState;
        }

        #endregion
    }
}
