/*
 * Volatile shared candidate request; RandomRange sets each receiver's one-in-N chance of replying.
 */
using Firebase.Firestore;
using CyveVik.Core.Model.Common.Data.Firestore.Volatile;

namespace CyveVik.Gamification.Modules.Lottery.Model.Data
{
    [FirestoreData]
    public class RequestCandidatesData : VolatileSharedData
    {
        [FirestoreProperty] public int RandomRange { get; set; }
    }
}
