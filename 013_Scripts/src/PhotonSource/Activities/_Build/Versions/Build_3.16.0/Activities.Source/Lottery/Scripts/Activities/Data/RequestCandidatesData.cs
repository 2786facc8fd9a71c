/*
 * Firestore-serializable shared message asking players to volunteer, with a reply range.
 */
using Firebase.Firestore;
using CyveVik.Libs.SerializationLib.Data.Volatile;

namespace CyveVik.Activities.Modules.Lottery.Model.Data
{
	[FirestoreData]
	public class RequestCandidatesData : VolatileSharedData
	{
		[FirestoreProperty]
		public int RandomRange { get; set; }
	}
}
