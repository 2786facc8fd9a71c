/*
 * Base for stored activity records, adding a serialized ActivityId next to DataId and Version.
 */
using Firebase.Firestore;

// ReSharper disable InconsistentNaming

namespace CyveVik.Libs.SerializationLib.Data.Stored.Activity
{
    [FirestoreData]
    public abstract class ActivityStoredData : StoredSerializedData
    {
        [FirestoreProperty]
        public int ActivityId { get; set; }
    }
}
