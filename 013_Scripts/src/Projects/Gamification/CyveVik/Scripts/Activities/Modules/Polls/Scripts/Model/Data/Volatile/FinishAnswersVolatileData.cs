/*
 * Volatile room message carrying a list of per-question answer sets, each an AnswersFirestoreData,
 * starting empty.
 */
using System.Collections.Generic;
using Firebase.Firestore;
using CyveVik.Activities.Modules.Polls.Model.Data.Common;
using CyveVik.Libs.SerializationLib.Data.Volatile;

namespace CyveVik.Activities.Modules.Polls.Model.Data.Volatile
{
    [FirestoreData]
    public class FinishAnswersVolatileData : VolatileRoomData
    {
        [FirestoreProperty]
        public List<AnswersFirestoreData> AnswersCollection { get; set; } = new List<AnswersFirestoreData>();
    }
}
