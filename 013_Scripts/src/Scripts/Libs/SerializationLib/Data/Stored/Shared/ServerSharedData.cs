/*
 * Abstract grouping base for server-side shared records; adds no serialized properties.
 */
using Firebase.Firestore;

namespace CyveVik.Libs.SerializationLib.Data.Stored.Shared
{
    [FirestoreData]
    public abstract class ServerSharedData : SharedStoredData
    {
    }
}
