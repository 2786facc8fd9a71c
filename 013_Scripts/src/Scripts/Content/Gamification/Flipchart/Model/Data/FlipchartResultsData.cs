/*
 * Firestore-serialized flipchart results stored as server-shared data, one record per role under
 * an id chosen by FlipchartResultsModel. The lists default to empty, so a fresh object reports a
 * Count of zero rather than failing on null.
 */
using System.Collections.Generic;
using Firebase.Firestore;
using CyveVik.Core.Model.Common.Data.Firestore.Stored.Shared;

namespace CyveVik.Gamification.Modules.Flipchart.Model.Data
{
    [FirestoreData]
    public class FlipchartResultsData : ServerSharedData
    {
        [FirestoreProperty] public List<int> IndexesOfUserCards { get; set; } = new List<int>();
        [FirestoreProperty] public List<float> CardsPositionsX { get; set; } = new List<float>();
        [FirestoreProperty] public List<float> CardsPositionsY { get; set; } = new List<float>();
        [FirestoreProperty] public List<bool> CardsResults { get; set; } = new List<bool>();
        /// <summary>
        /// Tags the results with the activity id of the game run that produced them.
        /// ClearResultsOfPreviousGame compares this tag against the current run.
        /// </summary>
        [FirestoreProperty] public long LastActivityId { get; set; }
        [FirestoreProperty] public int BackgroundSpriteIndex { get; set; } = -1;
    }
}
