/*
 * Firestore-serialisable room messages exchanged while a poll runs. The figure/colour poll uses
 * GoQuestionVolatileData to move non-captains to a question and FigureColorVolatileData to carry
 * the captain's final picks.
 */
using Firebase.Firestore;
using CyveVik.Core.Model.Common.Data.Firestore.Volatile;
using CyveVik.Gamification.Modules.Polls.Model.Data.Misc;

namespace CyveVik.Gamification.Modules.Polls.Model.Data.Volatile
{
	[FirestoreData]
	public class FinishAnswersVolatileData : VolatileRoomData
	{
		[FirestoreProperty]
		public System.Collections.Generic.List<AnswersFirestoreData> AnswersCollection { get; set; } = new System.Collections.Generic.List<AnswersFirestoreData>();
	}

	[FirestoreData]
	public class TogglesVolatileData : VolatileRoomData
	{
		[FirestoreProperty]
		public int QuestionIndex { get; set; }
		[FirestoreProperty]
		public bool[] ToggleValues { get; set; }
	}

	[FirestoreData]
	public class GoQuestionVolatileData : VolatileRoomData
	{
		/// <summary>
		/// The index of the question the receiving popup should display.
		/// </summary>
		[FirestoreProperty]
		public int QuestionIndex { get; set; }
	}

	[FirestoreData]
	public class FigureColorVolatileData : VolatileRoomData
	{
		/// <summary>
		/// Index into the poll's Sprites list, followed by ColorIndex into its Colors list.
		/// </summary>
		[FirestoreProperty]
		public int FigureIndex { get; set; }
		[FirestoreProperty]
		public int ColorIndex { get; set; }
	}
}
