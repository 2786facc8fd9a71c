/*
 * Session user data under the RoomArea id recording, for one user, a room id and an area index
 * within it.
 */
using Firebase.Firestore;
using CyveVik.Core.Model.Common.Data.Firestore.Stored.User;

namespace CyveVik.Core.Model.Models.Users.Data
{
    [FirestoreData]
    public class RoomAreaData : SessionUserData
    {
        [FirestoreProperty] public int RoomId { get; set; }
        [FirestoreProperty] public int AreaIndex { get; set; }
        public RoomAreaData()=>DataId = (int)UserDataId.RoomArea;
    }
}
