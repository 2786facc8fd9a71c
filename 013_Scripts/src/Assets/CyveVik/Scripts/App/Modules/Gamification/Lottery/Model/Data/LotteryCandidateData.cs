/*
 * Volatile private message a client sends to the lottery host, carrying its badge name as a
 * candidate.
 */
using Firebase.Firestore;
using CyveVik.Core.Model.Common.Data.Firestore.Volatile;

namespace CyveVik.Gamification.Modules.Lottery.Model.Data
{
    [FirestoreData]
    public class LotteryCandidateData : VolatilePrivateData
    {
        [FirestoreProperty] public string Name { get; set; }
    }
}
