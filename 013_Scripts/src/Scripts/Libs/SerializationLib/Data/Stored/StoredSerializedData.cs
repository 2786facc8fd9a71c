/*
 * Base for versioned stored records: DataId keys them in containers and Version decides which
 * update wins.
 */
using Firebase.Firestore;

namespace CyveVik.Libs.SerializationLib.Data.Stored
{
    [FirestoreData]
    public abstract class StoredSerializedData : SerializedData
    {
        [FirestoreProperty]
        public int DataId { get; set; }
        [FirestoreProperty]
        public int Version { get; set; }
    }
}
