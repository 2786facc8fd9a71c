/*
 * Volatile room message pairing a question index with toggle states; ToggleValues has no default
 * and is null until set.
 */
using Firebase.Firestore;
using CyveVik.Libs.SerializationLib.Data.Volatile;

namespace CyveVik.Activities.Modules.Polls.Model.Data.Volatile
{
    [FirestoreData]
    public class TogglesVolatileData : VolatileRoomData
    {
        [FirestoreProperty]
        public int QuestionIndex { get; set; }
        
        [FirestoreProperty]
        public bool[] ToggleValues { get; set; }
    }
}
