/*
 * Firestore-mapped pointer message for a presentation game. It carries whether the pointer is
 * shown and its position normalized to the slide area, where the presenter view sends values from
 * 0 to 1.
 */
using Firebase.Firestore;
using UnityEngine;
using CyveVik.Core.Model.Common.Data.Firestore.Misc;
using CyveVik.Core.Model.Common.Data.Firestore.Volatile;

namespace CyveVik.Gamification.Modules.Presentations.Model.Data
{
    [FirestoreData]
    public class PresentationVolatileData : VolatileRoomData
    {
        [FirestoreProperty]
        public int GameId { get; set; }

        [FirestoreProperty]
        public bool ToShowPointer { get; set; }

        [FirestoreProperty]
        public Vector2FirestoreData PointerNormalizedPosition { get; set; } = Vector2.zero;
    }
}
