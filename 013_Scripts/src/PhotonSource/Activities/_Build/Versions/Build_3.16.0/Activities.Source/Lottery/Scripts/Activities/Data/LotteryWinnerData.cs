/*
 * Firestore-serializable shared message naming the lottery winner by user id and name.
 */
using Firebase.Firestore;
using CyveVik.Libs.SerializationLib.Data.Volatile;

namespace CyveVik.Activities.Modules.Lottery.Model.Data
{
	[FirestoreData]
	public class LotteryWinnerData : VolatileSharedData
	{
		[FirestoreProperty]
		public int WinnerUserId { get; set; }

		[FirestoreProperty]
		public string WinnerName { get; set; }
	}
}
