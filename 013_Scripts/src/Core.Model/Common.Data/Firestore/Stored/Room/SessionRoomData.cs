/*
 * Empty abstract room-stored base; only concrete subclasses get serializer type ids.
 */
using Firebase.Firestore;

namespace CyveVik.Core.Model.Common.Data.Firestore.Stored.Room
{
    [FirestoreData]
    public abstract class SessionRoomData : RoomStoredFirestoreData
    {
    }
}
