/*
 * Empty abstract branch of stored data. Because it is abstract, it never receives a serializer
 * type id.
 */
using Firebase.Firestore;

namespace CyveVik.Core.Model.Common.Data.Firestore.Stored.Local
{
    [FirestoreData]
    public abstract class LocalStoredFirestoreData : StoredFirestoreData
    {
    }
}
