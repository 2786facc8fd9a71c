/*
 * Base for transient room messages reporting the Room level; adds no serialized properties.
 */
using Firebase.Firestore;

// ReSharper disable InconsistentNaming

namespace CyveVik.Libs.SerializationLib.Data.Volatile
{
    [FirestoreData]
    public abstract class VolatileRoomData : VolatileSerializedData
    {
        public override Enumerations.VolatileLevel Level => Enumerations.VolatileLevel.Room;
    }
}
