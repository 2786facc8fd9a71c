/*
 * Helpers that derive an activity's start id from its server start time and find an activity of a
 * given entity type in a given state.
 */
using CyveVik.Activities.Model.Data.Activities;
using CyveVik.Activities.Model.Enumerations;
using CyveVik.Activities.Model.Interfaces;
using CyveVik.Core.Model.Shared;

namespace CyveVik.Activities.Model.Utils
{
    public static class ActivitiesUtil
    {
        public static long GetActivityStartId(int activityId)
        {
            // The time is truncated to a whole number before multiplying. Example: activity 3
            // started at 1000.7 gives 3 + 32767 * 1000 = 32767003.
            return activityId + short.MaxValue * (long) GetStartServerTime(activityId);
        }

        public static double GetStartServerTime(int activityId)
        {
            // Zero when the activity is not among the non-sleeping activities.
            return Activities.FindNonSleepingActivity(activityId)?.StartServerTime ?? 0;
        }

        public static int? FindActivityId<T>(ActivityState state) where T : class, IActivityEntity, new()
        {
            // Ids come in registration order, so the first registered activity in the requested
            // state wins. Returns null when none matches.
            var activitiesIds = ActivityEntitiesModel.GetActivitiesIds<T>();

            foreach (var id in activitiesIds)
            {
                if (ActivitiesStatesModel.GetActivityState(id) == state)
                {
                    return id;
                }
            }

            return null;
        }

        // \ Privates: -------------------------------------------------------------------

        private static ActivitiesData Activities => SharedModel.GetOrInitServer<ActivitiesData>(5);
    }
}
