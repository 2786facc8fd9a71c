/*
 * Abstract stored data that adds a serialized RoomId; its slots sort as DataId, RoomId, Version.
 */
using Firebase.Firestore;

namespace CyveVik.Core.Model.Common.Data.Firestore.Stored.Room
{
    [FirestoreData]
    public abstract class RoomStoredFirestoreData : StoredFirestoreData
    {
        [FirestoreProperty] public int RoomId { get; set; }
    }
}
