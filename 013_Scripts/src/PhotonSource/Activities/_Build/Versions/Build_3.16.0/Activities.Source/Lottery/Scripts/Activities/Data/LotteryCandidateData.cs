/*
 * Firestore-serializable private message carrying one candidate's name.
 */
using Firebase.Firestore;
using CyveVik.Libs.SerializationLib.Data.Volatile;

namespace CyveVik.Activities.Modules.Lottery.Model.Data
{
	[FirestoreData]
	public class LotteryCandidateData : VolatilePrivateData
	{
		[FirestoreProperty]
		public string Name { get; set; }
	}
}
