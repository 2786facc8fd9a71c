/*
 * Per-user session data under id 2 holding the role mask that PlayerRoleUtil tests role ids
 * against.
 */
using Firebase.Firestore;
using CyveVik.Libs.SerializationLib.Data.Stored.User;

namespace CyveVik.Core.Model.Users.Data
{
    [FirestoreData]
    public class PlayerRoleData : SessionUserData
    {
        public const int Id = 2;

        [FirestoreProperty]
        public long Mask { get; set; }

        public PlayerRoleData()
        {
            DataId = Id;
        }
    }
}
