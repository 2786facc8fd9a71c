/*
 * Firestore-mapped, session-shared leaderboard payload. Its row list starts empty rather than
 * null, so readers can iterate it directly.
 */
using System.Collections.Generic;
using Firebase.Firestore;
using CyveVik.Core.Model.Common.Data.Firestore.Stored.Shared;

namespace CyveVik.Gamification.Modules.LeaderBoard.Model.Data
{
    [FirestoreData]
    public class LeaderBoardData : SessionSharedData
    {
        [FirestoreProperty] public List<LeaderBoardRowData> LeaderBoardRows { get; set; } = new List<LeaderBoardRowData>();
    }
}
