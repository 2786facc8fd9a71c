/*
 * A Firestore-storable copy of a Unity Vector3 as three float properties, with implicit
 * conversions both ways so either type can be assigned directly.
 */
using Firebase.Firestore;
// ReSharper disable InconsistentNaming

namespace CyveVik.Libs.SerializationLib.Data.Common
{
    [FirestoreData]
    public class Vector3SerializedData : SerializedData
    {
        [FirestoreProperty]
        public float X { get; set; }
        [FirestoreProperty]
        public float Y { get; set; }
        [FirestoreProperty]
        public float Z { get; set; }

        public static implicit operator Vector3SerializedData(UnityEngine.Vector3 v) => new Vector3SerializedData
        {
            X = v.x, Y = v.y, Z = v.z
        };
        /// <summary>
        /// A null Vector3SerializedData makes this conversion throw NullReferenceException.
        /// </summary>
        public static implicit operator UnityEngine.Vector3(Vector3SerializedData v) => new UnityEngine.Vector3(v.X, v.Y, v.Z);
    }
}
