/*
 * Session user data under the Sit id holding whether the user is seated and the pose stored with
 * it as PoseFirestoreData.
 */
using Firebase.Firestore;
using CyveVik.Core.Model.Common.Data.Firestore.Misc;
using CyveVik.Core.Model.Common.Data.Firestore.Stored.User;
using CyveVik.Core.Model.Common.Enumerations;

namespace CyveVik.Core.Model.Models.Users.Data
{
    [FirestoreData]
    public class SitData : SessionUserData
    {
        [FirestoreProperty] public bool IsSit { get; set; }
        [FirestoreProperty] public PoseFirestoreData SitPose { get; set; }
        public SitData() => DataId = (int)UserDataId.Sit;
    }
}
