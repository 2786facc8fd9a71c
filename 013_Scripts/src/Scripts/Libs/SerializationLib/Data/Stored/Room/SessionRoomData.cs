/*
 * Abstract grouping base for session room records; adds no serialized properties.
 */
using Firebase.Firestore;

namespace CyveVik.Libs.SerializationLib.Data.Stored.Room
{
    [FirestoreData]
    public abstract class SessionRoomData : RoomStoredData
    {
    }
}
