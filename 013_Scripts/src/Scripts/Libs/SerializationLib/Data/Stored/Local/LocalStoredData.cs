/*
 * Abstract base for locally stored records; adds nothing beyond DataId and Version.
 */
using Firebase.Firestore;

namespace CyveVik.Libs.SerializationLib.Data.Stored.Local
{
    [FirestoreData]
    public abstract class LocalStoredData : StoredSerializedData
    {
    }
}
