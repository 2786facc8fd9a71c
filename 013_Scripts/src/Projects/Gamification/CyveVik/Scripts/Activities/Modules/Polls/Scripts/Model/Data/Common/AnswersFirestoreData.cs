/*
 * Firestore-mapped set of chosen answer integers for one question; it starts as an empty array,
 * not null.
 */
using Firebase.Firestore;
using CyveVik.Libs.SerializationLib.Data;

namespace CyveVik.Activities.Modules.Polls.Model.Data.Common
{
    [FirestoreData]
    public class AnswersFirestoreData : SerializedData
    {
        [FirestoreProperty]
        public int[] Answers { get; set; } = new int[0];
    }
}
