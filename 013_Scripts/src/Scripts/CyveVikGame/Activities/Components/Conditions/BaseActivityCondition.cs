/*
 * A base for conditions about the activity whose id comes from an ActivityIdProvider assigned in
 * the inspector.
 */
using CyveVik.Activities.Components.Providers;
using PrinoNo.CoreLib.Components.Conditions;

namespace CyveVik.Activities.Components.Conditions
{
    public abstract class BaseActivityCondition : BaseConditionChecker
    {
        #region Fields

        [UnityEngine.SerializeField] private ActivityIdProvider _activityIdProvider;

        /// <summary>
        /// It is read from the provider on every access, so it follows the provider's current
        /// value.
        /// </summary>
        protected int ActivityId => _activityIdProvider.ActivityId;

        #endregion
    }
}
