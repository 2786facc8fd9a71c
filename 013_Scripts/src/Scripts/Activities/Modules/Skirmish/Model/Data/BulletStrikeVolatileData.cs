/*
 * Firestore-mapped parameters of one fired bullet, from which BulletPerformer derives its whole
 * trajectory: start position and velocity, the server time of firing used to measure elapsed time,
 * the lifetime limit, and the delay and scale of the gravity term.
 */
using Firebase.Firestore;
using CyveVik.Libs.SerializationLib.Data.Common;
using CyveVik.Libs.SerializationLib.Data.Volatile;

namespace CyveVik.Activities.Modules.Skirmish.Model.Data
{
    [FirestoreData]
    public class BulletStrikeVolatileData : VolatileActivityData
    {
        [FirestoreProperty] public Vector3SerializedData StartPosition { get; set; }
        [FirestoreProperty] public Vector3SerializedData StartSpeed { get; set; }
        [FirestoreProperty] public double StartServerTime { get; set; }
        [FirestoreProperty] public float MaxFlyDuration { get; set; }
        [FirestoreProperty] public float FallDelay { get; set; }
        [FirestoreProperty] public float FallMultiplier { get; set; }
    }
}
