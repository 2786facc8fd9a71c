/*
 * Badge-carrying private Firestore payload with no extra fields, shared through one static
 * Instance.
 */
using Firebase.Firestore;

namespace CyveVik.Core.Systems.Communication.Model.Data
{
	[FirestoreData]
	public class BadgeResponseData : WithBadgePrivateData
	{
		//---------------------------------------------

		public static readonly BadgeResponseData Instance = new BadgeResponseData();
	}
}
