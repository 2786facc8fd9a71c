/*
 * Badge-carrying private response that adds a PlayerRoleData and repeats the request's search text
 * and role id. The GetUserStored override returns two entries, badge first and then the role data,
 * including nulls.
 */
using System.Collections.Generic;
using Firebase.Firestore;
using CyveVik.Core.Model.Users.Data;
using CyveVik.Libs.SerializationLib.Data.Stored.User;

namespace CyveVik.Core.Systems.Communication.Model.Data
{
	[FirestoreData]
	public class SearchResponseData : WithBadgePrivateData
	{
		//---------------------------------------------
		
		[FirestoreProperty]
		public PlayerRoleData PlayerRoleData { get; set; }
		
		[FirestoreProperty]
		public string SearchText { get; set; }
		
		[FirestoreProperty]
		public int SearchRoleId { get; set; }
		
		//---------------------------------------------

		public override IEnumerable<UserStoredData> GetUserStored() => new UserStoredData[] { BadgeData, PlayerRoleData };
	}
}
