/*
 * Abstract base for private Firestore payloads that carry one BadgeData. The badge is serialized
 * as a Firestore property and returned as the single entry of GetUserStored. It is set through the
 * explicitly implemented SetBadgeData, which stores null when the given data is not a BadgeData.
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
	public abstract class WithBadgePrivateData : VolatilePrivateData, IVolatileNeedSetBadgeData, IVolatileWithUserStoredData
	{
		//---------------------------------------------

		[FirestoreProperty]
		public BadgeData BadgeData { get; set; }

		//---------------------------------------------

		public virtual IEnumerable<UserStoredData> GetUserStored() => new[] { BadgeData };

		//---------------------------------------------

		void IVolatileNeedSetBadgeData.SetBadgeData(UserStoredData data) => BadgeData = data as BadgeData;
	}
}
