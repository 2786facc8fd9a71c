/*
 * Base for stored room records, adding a serialized RoomId next to DataId and Version.
 */
using Firebase.Firestore;

namespace CyveVik.Libs.SerializationLib.Data.Stored.Room
{
    [FirestoreData]
    public abstract class RoomStoredData : StoredSerializedData
    {
        [FirestoreProperty]
        public int RoomId { get; set; }
    }
}
