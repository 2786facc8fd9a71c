/*
 * Private Firestore payload with no fields of its own, shared through one static Instance.
 */
using Firebase.Firestore;
using CyveVik.Libs.SerializationLib.Data.Volatile;

namespace CyveVik.Core.Systems.Communication.Model.Data
{
	[FirestoreData]
	public class BadgeRequestData : VolatilePrivateData
	{
		//---------------------------------------------

		public static readonly BadgeRequestData Instance = new BadgeRequestData();
	}
}
