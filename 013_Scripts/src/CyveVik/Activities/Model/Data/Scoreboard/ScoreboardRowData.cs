using System;
using System.Linq;
using Firebase.Firestore;
using CyveVik.Libs.SerializationLib.Data;

namespace CyveVik.Activities.Model.Data.Scoreboard
{
    /// <summary>
    /// A Firestore row holding one owner's scores. Its total is the sum of Scores, and Comparison
    /// orders rows from the highest total to the lowest.
    /// </summary>
    [FirestoreData]
    public class ScoreboardRowData : SerializedData
    {
        [FirestoreProperty]
        public float[] Scores { get; set; }
        [FirestoreProperty]
        public int OwnerId { get; set; }
        [FirestoreProperty]
        public string OwnerName { get; set; } = string.Empty;
        
        
        /// <summary>
        /// Computed on each read from Scores and not a Firestore property; an empty array totals 0.
        /// </summary>
        public float TotalScore { get => Scores.Sum(); }

        public static readonly Comparison<ScoreboardRowData> Comparison = (lhs, rhs) => rhs.TotalScore.CompareTo(lhs.TotalScore);
    }
}
