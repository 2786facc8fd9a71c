using System.Collections.Generic;
using Firebase.Firestore;
using CyveVik.Libs.SerializationLib.Data.Stored.Shared;

namespace CyveVik.Activities.Model.Data.Activities
{
    /// <summary>
    /// Firestore shared data with DataId 5 that lists the non-sleeping activities, each with its id
    /// and its server start time.
    /// </summary>
    [FirestoreData]
    public class ActivitiesData : ServerSharedData
    {
        [FirestoreProperty]
        public List<ActivityData> NonSleepingActivities { get; set; } = new List<ActivityData>();
        
        
        public ActivitiesData()
        {
            DataId = 5;
        }
        
        public ActivityData FindNonSleepingActivity(int activityId)
        {
            // Returns null when no non-sleeping activity has this id.
            return NonSleepingActivities.Find(g => g.ActivityId == activityId);
        }
    }
    
    [FirestoreData]
    public class ActivityData : Libs.SerializationLib.Data.SerializedData
    {
        [FirestoreProperty]
        public int ActivityId { get; set; }
        [FirestoreProperty]
        public double StartServerTime { get; set; }
    }
}
