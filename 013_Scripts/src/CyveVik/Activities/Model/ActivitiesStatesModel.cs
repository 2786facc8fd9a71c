/*
 * Tracks one state per activity id and raises OnActivityStateChanged with the old and new state on
 * every change. Unknown ids report the default ActivityState. Local calls move an activity to
 * PreparingToRun, then Running, and back to Waking. HandleActivitiesStates reconciles every
 * enumerated activity id with server data, waking the activities the server reports and putting
 * the rest to sleep.
 */
using System;
using System.Collections.Generic;
using CyveVik.Activities.Model.Data.Activities;
using CyveVik.Activities.Model.Enumerations;
using CyveVik.Activities.Model.EnumAttributes;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;
using PrinoNo.EnumLib.Model;
using PrinoNo.EnumLib.Model.EnumAttributes;

namespace CyveVik.Activities.Model
{
    public static class ActivitiesStatesModel
    {
        /// <summary>
        /// Starts with an empty delegate, so raising the event works even when nothing is
        /// subscribed.
        /// </summary>
        public static event Action<int, ActivityState, ActivityState> OnActivityStateChanged = (id, oldState, newState) => { };

        public static ActivityState GetActivityState(int activityId)
        {
            return CollectionsUtil.GetOrDefault(activityId, ActivityStateById);
        }

        public static void PrepareActivityRunning(int activityId)
        {
            ChangeActivityState(activityId, ActivityState.PreparingToRun);
        }

        public static void StartActivityRunning(int activityId)
        {
            ChangeActivityState(activityId, ActivityState.Running);
        }

        public static void FinishActivityRunning(int activityId)
        {
            // A Sleeping activity stays asleep when a run finishes, and every other state returns
            // to Waking.
            if (GetActivityState(activityId) != ActivityState.Sleeping)
            {
                ChangeActivityState(activityId, ActivityState.Waking);
            }
        }

        public static void HandleActivitiesStates(ActivitiesData data)
        {
            // Checks ids from 0 to the number of ActivityEnumAttribute entries minus one.
            var num = EnumModel.GetEnumCount<ActivityEnumAttribute>();

            for (var id = 0; id < num; id++)
            {
                var state = GetActivityState(id);
                var hasServerData = data.FindNonSleepingActivity(id) != null;

                // Only moves into or out of Sleeping are applied. For example, a Running activity
                // the server still reports keeps its state, while one the server no longer reports
                // becomes Sleeping.
                if (state == ActivityState.Sleeping && hasServerData)
                {
                    ChangeActivityState(id, ActivityState.Waking);
                }
                else if (state != ActivityState.Sleeping && hasServerData == false)
                {
                    ChangeActivityState(id, ActivityState.Sleeping);
                }
            }
        }

        // \ Privates: -------------------------------------------------------------------

        private static readonly Dictionary<int, ActivityState> ActivityStateById = new Dictionary<int, ActivityState>();

        private static void ChangeActivityState(int id, ActivityState state)
        {
            var oldState = GetActivityState(id);
            // The old state is read before the write so listeners receive both. The event fires
            // even when the new state equals the old one.
            ActivityStateById[id] = state;
            OnActivityStateChanged?.Invoke(id, oldState, state);
        }
    }
}
