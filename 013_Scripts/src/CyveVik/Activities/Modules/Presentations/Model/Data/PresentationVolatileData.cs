/*
 * Firestore-mapped chat message for the presenter's pointer. It holds whether the pointer is shown
 * and its position normalized to the slide rect; the sender clamps each axis to 0..1.
 */
using Firebase.Firestore;
using CyveVik.Libs.SerializationLib.Data.Common;
using CyveVik.Libs.SerializationLib.Data.Volatile;
using UnityEngine;

namespace CyveVik.Activities.Modules.Presentations.Model.Data
{
    [FirestoreData]
    public class PresentationVolatileData : VolatileActivityData
    {
        [FirestoreProperty]
        public bool ToShowPointer { get; set; }

        [FirestoreProperty]
        public Vector2SerializedData PointerNormalizedPosition { get; set; } = Vector2.zero;
    }
}
