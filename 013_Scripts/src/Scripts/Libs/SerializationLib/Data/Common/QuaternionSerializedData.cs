/*
 * Stores a Unity quaternion as four float components for Firestore and the reflection serializer,
 * converting implicitly both ways with the components copied unchanged and not normalized.
 */
using Firebase.Firestore;
// ReSharper disable InconsistentNaming

namespace CyveVik.Libs.SerializationLib.Data.Common
{
    [FirestoreData]
    public class QuaternionSerializedData : SerializedData
    {
        [FirestoreProperty]
        public float X { get; set; }
        [FirestoreProperty]
        public float Y { get; set; }
        [FirestoreProperty]
        public float Z { get; set; }
        [FirestoreProperty]
        public float W { get; set; }

        public static implicit operator QuaternionSerializedData(UnityEngine.Quaternion q) => new QuaternionSerializedData
        {
            X = q.x, Y = q.y, Z = q.z, W = q.w
        };
        /// <summary>
        /// The argument must not be null; reading its components on a null reference throws.
        /// </summary>
        public static implicit operator UnityEngine.Quaternion(QuaternionSerializedData q) => new UnityEngine.Quaternion(q.X, q.Y, q.Z, q.W);
    }
}
