/*
 * Badge-carrying private payload for a voice chat event in a named room.
 */
using Firebase.Firestore;
using CyveVik.Core.Systems.Communication.Model.Enumerations;

namespace CyveVik.Core.Systems.Communication.Model.Data
{
	[FirestoreData]
	public class VoiceChatEventData : WithBadgePrivateData
	{
		//---------------------------------------------
		[FirestoreProperty]
		public int EventKindValue { get; set; }
		
		/// <summary>
		/// Not persisted; it casts to and from EventKindValue, the int that Firestore stores.
		/// </summary>
		public VoiceChatEventKind EventKind
		{
			get => (VoiceChatEventKind)EventKindValue;
			set => EventKindValue = (int)value;
		}

		/// <summary>
		/// Defaults to an empty string rather than null.
		/// </summary>
		[FirestoreProperty]
		public string RoomName { get; set; } = string.Empty;
	}
}
