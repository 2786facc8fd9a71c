/*
 * Firestore-mapped message for a bullet hitting another character: the hit point as an offset from
 * that character's position, the hit user's id, and both names, which the HUD requires to be
 * non-empty.
 */
using Firebase.Firestore;
using CyveVik.Libs.SerializationLib.Data.Common;
using CyveVik.Libs.SerializationLib.Data.Volatile;

namespace CyveVik.Activities.Modules.Skirmish.Model.Data
{
    [FirestoreData]
    public class BulletOtherPlayerVolatileData : VolatileActivityData
    {
        [FirestoreProperty] public Vector3SerializedData PositionRelativeToPlayer { get; set; }
        [FirestoreProperty] public int OtherId { get; set; }
        [FirestoreProperty] public string SenderName { get; set; }
        [FirestoreProperty] public string OtherName { get; set; }
    }
}
