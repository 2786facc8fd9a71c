/*
 * Base for transient activity messages: adds a serialized activity id and reports the Activity
 * level.
 */
using Firebase.Firestore;

namespace CyveVik.Libs.SerializationLib.Data.Volatile
{
    [FirestoreData]
    public abstract class VolatileActivityData : VolatileSerializedData
    {
        [FirestoreProperty] public int ActivityId { get; set; }

        public override Enumerations.VolatileLevel Level => Enumerations.VolatileLevel.Activity;
    }
}
