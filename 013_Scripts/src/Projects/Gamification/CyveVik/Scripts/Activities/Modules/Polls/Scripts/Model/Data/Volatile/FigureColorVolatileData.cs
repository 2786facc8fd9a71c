/*
 * Captain's final figure and color choice, sent hidden to the room and read by other members'
 * FigureColorPollPopupSubview.
 */
using Firebase.Firestore;
using CyveVik.Libs.SerializationLib.Data.Volatile;

namespace CyveVik.Activities.Modules.Polls.Model.Data.Volatile
{
    [FirestoreData]
    public class FigureColorVolatileData : VolatileRoomData
    {
        [FirestoreProperty]
        public int FigureIndex { get; set; }

        [FirestoreProperty]
        public int ColorIndex { get; set; }
    }
}
