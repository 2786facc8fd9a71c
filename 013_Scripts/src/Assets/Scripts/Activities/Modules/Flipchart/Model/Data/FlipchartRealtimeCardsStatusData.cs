/*
 * Firestore-mapped flipchart state shared live within a session room: the run it belongs to,
 * whether it is finished, card zones and positions, cards being edited, and the chosen background.
 */
using Firebase.Firestore;
using CyveVik.Libs.SerializationLib.Data.Stored.Room;

namespace CyveVik.Activities.Modules.Flipchart.Model.Data
{
    [FirestoreData]
    public class FlipchartRealtimeCardsStatusData
        : SessionRoomData
    {
        [FirestoreProperty]
        public long ActivityStartId { get; set; }
        [FirestoreProperty]
        public bool IsFinished { get; set; }
        [FirestoreProperty]
        public int[] CardZonePosition { get; set; } = new int[0];
        [FirestoreProperty]
        public float[] CardsPositionsX { get; set; } = new float[0];
        [FirestoreProperty]
        public float[] CardsPositionsY { get; set; } = new float[0];
        [FirestoreProperty]
        public int[] IndexesOfEditingCards { get; set; } = new int[0];
        /// <summary>
        /// Defaults to -1, which is no valid index into a sprite array.
        /// </summary>
        [FirestoreProperty]
        public int BackgroundSpriteIndex { get; set; } = -1;
    }
}
