/*
 * Private Firestore payload that pairs a user id with a role mask.
 */
using Firebase.Firestore;
using CyveVik.Libs.SerializationLib.Data.Volatile;

namespace CyveVik.Core.Systems.Communication.Model.Data
{
	[FirestoreData]
	public class PlayerRoleCommandData : VolatilePrivateData
	{
		//---------------------------------------------
		
		[FirestoreProperty]
		public int UserId { get; set; }
		
		/// <summary>
		/// A long, so the mask has 64 bits available.
		/// </summary>
		[FirestoreProperty]
		public long PlayerRolesMask { get; set; }
	}
}
