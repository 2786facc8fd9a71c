/*
 * Abstract volatile data reporting NoVolatileDistribution as its Level, the same level
 * VolatileVisibleChatData reports.
 */
using Firebase.Firestore;
using CyveVik.Core.Model.Common.Enumerations;

namespace CyveVik.Core.Model.Common.Data.Firestore.Volatile
{
    [FirestoreData]
    public abstract class VolatilePrivateData : VolatileFirestoreData
    {
        public override VolatileLevel Level => VolatileLevel.NoVolatileDistribution;
    }
}
