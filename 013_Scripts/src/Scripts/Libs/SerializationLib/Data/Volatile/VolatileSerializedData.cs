/*
 * Base for transient messages: SenderUserId is serialized, while Level is fixed per subclass and
 * never written by SerializedData, since it lacks FirestoreProperty.
 */
using Firebase.Firestore;
using CyveVik.Libs.SerializationLib.Enumerations;

// ReSharper disable InconsistentNaming

namespace CyveVik.Libs.SerializationLib.Data.Volatile
{
    [FirestoreData]
    public abstract class VolatileSerializedData : SerializedData
    {
        [FirestoreProperty]
        public int SenderUserId { get; set; }
        public abstract VolatileLevel Level { get; }
    }
}
