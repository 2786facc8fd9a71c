/*
 * Per-user session data under id 4 holding a sitting flag and a pose, read through
 * UsersModel.GetSit.
 */
using Firebase.Firestore;
using CyveVik.Libs.SerializationLib.Data.Common;
using CyveVik.Libs.SerializationLib.Data.Stored.User;

namespace CyveVik.Core.Model.Users.Data
{
    [FirestoreData]
    public class SitData : SessionUserData
    {
        public const int Id = 4;

        [FirestoreProperty]
        public bool IsSit { get; set; }

        [FirestoreProperty]
        public PoseSerializedData SitPose { get; set; }

        public SitData()
        {
            DataId = Id;
        }
    }
}
