/*
 * Abstract grouping base for server-side user records; adds no serialized properties.
 */
using Firebase.Firestore;

namespace CyveVik.Libs.SerializationLib.Data.Stored.User
{
    [FirestoreData]
    public abstract class ServerUserData : UserStoredData
    {
    }
}
