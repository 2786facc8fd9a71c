/*
 * Stores a Unity Pose as a serialized position and rotation, converting implicitly both ways
 * through the Vector3 and Quaternion serialized forms.
 */
using Firebase.Firestore;
using UnityEngine;

namespace CyveVik.Libs.SerializationLib.Data.Common
{
    [FirestoreData]
    public class PoseSerializedData : SerializedData
    {
        [FirestoreProperty] public Vector3SerializedData Position { get; set; }
        [FirestoreProperty] public QuaternionSerializedData Rotation { get; set; }

        public static implicit operator PoseSerializedData(Pose p) => new PoseSerializedData
        {
            Position = p.position, Rotation = p.rotation
        };
        /// <summary>
        /// The argument must not be null, since its Position and Rotation are read directly.
        /// </summary>
        public static implicit operator Pose(PoseSerializedData p) => new Pose(p.Position, p.Rotation);
    }
}
