/*
 * Nearby-rooms ping payload that bundles a user's session, badge, role, avatar, seat, room area
 * and voice chat state as Firestore properties.
 */
using System.Collections.Generic;
using Firebase.Firestore;
using CyveVik.Core.Model.Users.Data;
using CyveVik.Libs.SerializationLib.Data.Stored.User;
using CyveVik.Libs.SerializationLib.Data.Volatile;
using CyveVik.Libs.SerializationLib.Interfaces;

namespace CyveVik.Core.Systems.Communication.Model.Data
{
	[FirestoreData]
	public class UserPingData : VolatileNearbyRoomsData, IVolatileNeedSetBadgeData, IVolatileWithUserStoredData
	{
		/// <summary>
		/// Explicit implementation, so callers reach this list only through the interface. It
		/// always returns seven entries in this fixed order, with null properties included.
		/// </summary>
		IEnumerable<UserStoredData> IVolatileWithUserStoredData.GetUserStored() => new UserStoredData[]
		{
			UniversalSession, Badge, PlayerRole, Avatar,
			Sit, RoomArea, VoiceChat
		};

		//---------------------------------------------
		[FirestoreProperty]
		public UniversalSessionUserData UniversalSession { get; set; }
		
		/// <summary>
		/// Set through the explicit SetBadgeData below, which stores null when the given data is
		/// not a BadgeData.
		/// </summary>
		[FirestoreProperty]
		public BadgeData Badge { get; set; }
		
		[FirestoreProperty]
		public PlayerRoleData PlayerRole { get; set; }
		
		[FirestoreProperty]
		public AvatarData Avatar { get; set; }
		
		[FirestoreProperty]
		public SitData Sit { get; set; }
		
		[FirestoreProperty]
		public RoomAreaData RoomArea { get; set; }
		
		[FirestoreProperty]
		public VoiceChatData VoiceChat { get; set; }
		
		//---------------------------------------------

		void IVolatileNeedSetBadgeData.SetBadgeData(UserStoredData data) => Badge = data as BadgeData;
	}
}
