/*
 * Base for stored data: each instance carries a serialized DataId and Version, which
 * StoredDataContainer compares before accepting updates.
 */
using Firebase.Firestore;

namespace CyveVik.Core.Model.Common.Data.Firestore.Stored
{
    [FirestoreData]
    public abstract class StoredFirestoreData : FirestoreBytesData
    {
        [FirestoreProperty] public int DataId { get; set; }
        
        [FirestoreProperty] public int Version { get; set; }
    }
}
