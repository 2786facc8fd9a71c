/*
 * Firestore-serializable scoreboard of one activity: its rows plus the start id used to detect a
 * new run.
 */
using System.Collections.Generic;
using Firebase.Firestore;
using CyveVik.Libs.SerializationLib.Data.Stored.Activity;

namespace CyveVik.Activities.Model.Data.Scoreboard
{
    [FirestoreData]
    public class ScoreboardData : ServerActivityData
    {
        [FirestoreProperty] public List<ScoreboardRowData> Rows { get; set; } = new List<ScoreboardRowData>();
        /// <summary>
        /// Compared with ActivitiesUtil.GetActivityStartId to decide whether the rows are cleared.
        /// </summary>
        [FirestoreProperty] public long ActivityStartId { get; set; }
    }
}
