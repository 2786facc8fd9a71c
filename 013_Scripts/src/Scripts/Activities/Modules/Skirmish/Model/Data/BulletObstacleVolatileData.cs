/*
 * Firestore-mapped message for a bullet hitting an obstacle: the splash pose at the hit point,
 * facing along the surface normal, plus the sender's name.
 */
using Firebase.Firestore;
using CyveVik.Libs.SerializationLib.Data.Common;
using CyveVik.Libs.SerializationLib.Data.Volatile;

namespace CyveVik.Activities.Modules.Skirmish.Model.Data
{
    [FirestoreData]
    public class BulletObstacleVolatileData : VolatileActivityData
    {
        [FirestoreProperty] public PoseSerializedData Pose { get; set; }
        [FirestoreProperty] public string SenderName { get; set; }
    }
}
