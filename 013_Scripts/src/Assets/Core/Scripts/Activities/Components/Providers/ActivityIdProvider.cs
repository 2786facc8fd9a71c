/*
 * Provides an activity id and the matching start id to activity components. The generic provider
 * finds the id of an activity entity of type T in the configured state.
 */
using UnityEngine;
using CyveVik.Activities.Model.Enumerations;
using CyveVik.Activities.Model.Interfaces;
using CyveVik.Activities.Model.Utils;

namespace CyveVik.Activities.Components.Providers
{
    public abstract class ActivityIdProvider : MonoBehaviour
    {
        public abstract int ActivityId { get; }
        public long ActivityStartId => ActivitiesUtil.GetActivityStartId(ActivityId);
    }

    public abstract class ActivityIdProvider<T> : ActivityIdProvider where T : class, IActivityEntity, new()
    {
        /// <summary>
        /// The lookup runs on first access and a found id is kept from then on. While the lookup
        /// returns null, nothing is cached, it is tried again on the next access, and -1 is
        /// returned.
        /// </summary>
        public override int ActivityId => (_activityId ??= ActivitiesUtil.FindActivityId<T>(_activityState)) ?? -1;

        [SerializeField]
        protected ActivityState _activityState = ActivityState.Running;

        private int? _activityId;
    }
}
