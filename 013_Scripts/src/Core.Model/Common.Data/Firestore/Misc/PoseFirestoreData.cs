/*
 * Wraps a Unity Pose as serializable data with position and rotation properties. The implicit
 * operators convert both ways through the vector and quaternion data types.
 */
using Firebase.Firestore;
using UnityEngine;

namespace CyveVik.Core.Model.Common.Data.Firestore.Misc
{
    [FirestoreData]
    public class PoseFirestoreData : FirestoreBytesData
    {
        [FirestoreProperty] public Vector3FirestoreData Position { get; set; }
        [FirestoreProperty] public QuaternionFirestoreData Rotation { get; set; }

        public static implicit operator PoseFirestoreData(Pose p) => new PoseFirestoreData() { Position = p.position, Rotation = p.rotation };

        public static implicit operator Pose(PoseFirestoreData p) => new Pose(p.Position, p.Rotation);
    }
}
