/*
 * Per-user session data under id 3 holding the avatar index, which UsersModel.PrepareCurrent sets
 * for the current user.
 */
using Firebase.Firestore;
using CyveVik.Libs.SerializationLib.Data.Stored.User;

namespace CyveVik.Core.Model.Users.Data
{
    [FirestoreData]
    public class AvatarData : SessionUserData
    {
        public const int Id = 3;

        [FirestoreProperty]
        public int AvatarIndex { get; set; }

        public AvatarData()
        {
            DataId = Id;
        }
    }
}
