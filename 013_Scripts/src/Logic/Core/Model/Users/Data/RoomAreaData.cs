/*
 * Per-user session data under id 5 recording a room id and an area index within that room. For the
 * current user it is read through UsersModel.CurrentRoomArea.
 */
using Firebase.Firestore;
using CyveVik.Libs.SerializationLib.Data.Stored.User;

namespace CyveVik.Core.Model.Users.Data
{
    [FirestoreData]
    public class RoomAreaData : SessionUserData
    {
        public const int Id = 5;

        [FirestoreProperty]
        public int RoomId { get; set; }
        
        [FirestoreProperty]
        public int AreaIndex {get; set; }

        public RoomAreaData()
        {
            DataId = Id;
        }
    }
}
