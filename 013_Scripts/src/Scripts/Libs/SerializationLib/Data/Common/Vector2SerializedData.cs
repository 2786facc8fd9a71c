/*
 * A Firestore-storable copy of a Unity Vector2, with implicit conversions both ways so either type
 * can be assigned directly.
 */
using Firebase.Firestore;
// ReSharper disable InconsistentNaming

namespace CyveVik.Libs.SerializationLib.Data.Common
{
    [FirestoreData]
    public class Vector2SerializedData : SerializedData
    {
        [FirestoreProperty]
        public float X { get; set; }
        [FirestoreProperty]
        public float Y { get; set; }

        public static implicit operator Vector2SerializedData(UnityEngine.Vector2 v) => new Vector2SerializedData
        {
            X = v.x, Y = v.y
        };
        /// <summary>
        /// A null Vector2SerializedData makes this conversion throw NullReferenceException.
        /// </summary>
        public static implicit operator UnityEngine.Vector2(Vector2SerializedData v) => new UnityEngine.Vector2(v.X, v.Y);
    }
}
