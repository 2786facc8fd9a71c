/*
 * Volatile shared message the lottery host broadcasts to announce the winner's user id and display
 * name to every client.
 */
using Firebase.Firestore;
using CyveVik.Core.Model.Common.Data.Firestore.Volatile;

namespace CyveVik.Gamification.Modules.Lottery.Model.Data
{
    [FirestoreData]
    public class LotteryWinnerData : VolatileSharedData
    {
        [FirestoreProperty] public int WinnerUserId { get; set; }
        [FirestoreProperty] public string WinnerName { get; set; }
    }
}
