/*
 * Shared Firestore payload carrying a search text and a role id.
 */
using Firebase.Firestore;
using CyveVik.Libs.SerializationLib.Data.Volatile;

namespace CyveVik.Core.Systems.Communication.Model.Data
{
	[FirestoreData]
	public class SearchRequestData : VolatileSharedData
	{
		//---------------------------------------------
		
		[FirestoreProperty]
		public string SearchText { get; set; }
		
		/// <summary>
		/// SearchResponseData declares the same two fields.
		/// </summary>
		[FirestoreProperty]
		public int SearchRoleId { get; set; }
	}
}
