/*
 * Empty abstract user-stored base, so it gets no serializer type id.
 */
using Firebase.Firestore;

namespace CyveVik.Core.Model.Common.Data.Firestore.Stored.User
{
    [FirestoreData]
    public abstract class ServerUserData : UserStoredFirestoreData
    {
    }
}
