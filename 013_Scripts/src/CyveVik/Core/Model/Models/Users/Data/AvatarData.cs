/*
 * Session user data under the Avatar data id that stores the user's avatar index.
 */
using Firebase.Firestore;
using CyveVik.Core.Model.Common.Data.Firestore.Stored.User;

namespace CyveVik.Core.Model.Models.Users.Data
{
    [FirestoreData]
    public class AvatarData : SessionUserData
    {
        [FirestoreProperty] public int AvatarIndex { get; set; }

        public AvatarData() => DataId = (int)UserDataId.Avatar;
    }
}
