/*
 * Base for transient private messages reporting NoVolatileDistribution as level, with no added
 * serialized properties.
 */
using Firebase.Firestore;

namespace CyveVik.Libs.SerializationLib.Data.Volatile
{
    [FirestoreData]
    public abstract class VolatilePrivateData : VolatileSerializedData
    {
        public override Enumerations.VolatileLevel Level => Enumerations.VolatileLevel.NoVolatileDistribution;
    }
}
