/*
 * Session user data under the PlayerRole id holding the role bit mask that PlayerRoleUtil reads.
 */
using Firebase.Firestore;
using CyveVik.Core.Model.Common.Data.Firestore.Stored.User;

namespace CyveVik.Core.Model.Models.Users.Data
{
    [FirestoreData]
    public class PlayerRoleData : SessionUserData
    {
        [FirestoreProperty] public long Mask { get; set; }

        public PlayerRoleData() => DataId = (int)UserDataId.PlayerRole;
    }
}
