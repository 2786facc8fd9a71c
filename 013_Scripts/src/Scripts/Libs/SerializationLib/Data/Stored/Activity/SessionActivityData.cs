/*
 * Abstract grouping base for session activity records; adds no serialized properties.
 */
using Firebase.Firestore;

namespace CyveVik.Libs.SerializationLib.Data.Stored.Activity
{
    [FirestoreData]
    public abstract class SessionActivityData : ActivityStoredData
    {
    }
}
