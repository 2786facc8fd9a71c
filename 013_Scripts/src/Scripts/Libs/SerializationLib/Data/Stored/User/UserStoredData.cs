/*
 * Base for stored user records, adding a serialized UserId next to DataId and Version.
 */
using Firebase.Firestore;

namespace CyveVik.Libs.SerializationLib.Data.Stored.User
{
    [FirestoreData]
    public abstract class UserStoredData : StoredSerializedData
    {
        [FirestoreProperty]
        public int UserId { get; set; }
    }
}
