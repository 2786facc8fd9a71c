/*
 * Firestore-serialized realtime flipchart state for one session room. It holds parallel arrays of
 * card zones and X/Y positions, the indexes of cards being edited, an activity id, a finished flag
 * and a background sprite index. The arrays default to empty and the sprite index to -1, so a
 * freshly constructed object describes a room with no cards.
 */
using Firebase.Firestore;
using CyveVik.Core.Model.Common.Data.Firestore.Stored.Room;
using UnityEngine;

namespace CyveVik.Gamification.Modules.Flipchart.Model.Data
{
    [FirestoreData]
    public class FlipchartRealtimeCardsStatusData : SessionRoomData
    {
        [FirestoreProperty] public int[] CardZonePosition { get; set; } = new int[0];
        [FirestoreProperty] public float[] CardsPositionsX { get; set; } = new float[0];
        [FirestoreProperty] public float[] CardsPositionsY { get; set; } = new float[0];
        [FirestoreProperty] public int[] IndexesOfEditingCards { get; set; } = new int[0];
        [FirestoreProperty] public long LastActivityId { get; set; }
        [FirestoreProperty] public bool IsFinished { get; set; }
        [FirestoreProperty] public int BackgroundSpriteIndex { get; set; } = -1;
    }
}
