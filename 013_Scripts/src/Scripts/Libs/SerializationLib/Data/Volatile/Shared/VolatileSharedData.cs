/*
 * Base for transient shared messages reporting the Shared level; adds no serialized properties.
 */
using Firebase.Firestore;

namespace CyveVik.Libs.SerializationLib.Data.Volatile
{
    [FirestoreData]
    public abstract class VolatileSharedData : VolatileSerializedData
    {
        public override Enumerations.VolatileLevel Level => Enumerations.VolatileLevel.Shared;
    }
}
