/*
 * Tells members' FigureColorPollPopupSubview which question step to show, sent by the captain.
 */
using Firebase.Firestore;
using CyveVik.Libs.SerializationLib.Data.Volatile;

namespace CyveVik.Activities.Modules.Polls.Model.Data.Volatile
{
    [FirestoreData]
    public class GoQuestionVolatileData : VolatileRoomData
    {
        [FirestoreProperty]
        public int QuestionIndex { get; set; }
    }
}
