/*
 * Base for volatile data: each subclass fixes a distribution Level, and SenderUserId is serialized
 * while Level is not, since it has no property attribute.
 */
using Firebase.Firestore;
using CyveVik.Core.Model.Common.Enumerations;

namespace CyveVik.Core.Model.Common.Data.Firestore.Volatile
{
    [FirestoreData]
    public abstract class VolatileFirestoreData : FirestoreBytesData
    {
        public abstract VolatileLevel Level { get; }

        [FirestoreProperty] public int SenderUserId { get; set; }
    }
}
