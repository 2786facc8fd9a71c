/*
 * One Firestore-mapped leaderboard row holding a user id, a display name and a raw score.
 */
using Firebase.Firestore;
using CyveVik.Core.Model.Common.Data.Firestore;

namespace CyveVik.Gamification.Modules.LeaderBoard.Model.Data
{
    public class LeaderBoardRowData : FirestoreBytesData
    {
        [FirestoreProperty] public int Score { get; set; }
        [FirestoreProperty] public int UserId { get; set; }
        [FirestoreProperty] public string PlayerName { get; set; } = string.Empty;

        /// <summary>
        /// Integer division truncates: a Score of 50 gives 2, and any score below 17 gives 0.
        /// </summary>
        public int VisualScore => Score/17;
    }
}
