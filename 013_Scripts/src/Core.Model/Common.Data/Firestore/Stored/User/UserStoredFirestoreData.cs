/*
 * Abstract stored data that adds a serialized UserId; its slots sort as DataId, UserId, Version.
 */
using Firebase.Firestore;

namespace CyveVik.Core.Model.Common.Data.Firestore.Stored.User
{
    [FirestoreData]
    public abstract class UserStoredFirestoreData : StoredFirestoreData
    {
        [FirestoreProperty] public int UserId { get; set; }
    }
}
