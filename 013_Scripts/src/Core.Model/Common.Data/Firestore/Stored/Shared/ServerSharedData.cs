/*
 * Empty abstract shared-stored base; being abstract, it receives no type id.
 */
using Firebase.Firestore;

namespace CyveVik.Core.Model.Common.Data.Firestore.Stored.Shared
{
    [FirestoreData]
    public abstract class ServerSharedData : SharedStoredFirestoreData
    {
    }
}
