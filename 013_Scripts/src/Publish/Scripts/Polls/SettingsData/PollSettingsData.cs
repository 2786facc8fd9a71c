/*
 * Firestore-mapped settings for polls and themes. Every settings class except ThemeSettingsData
 * inherits DelayBefore through BasePollSettingsData. The diagram and table settings also share a
 * question time limit and a multi-select flag.
 */
using Firebase.Firestore;
using CyveVik.Gamification.Model.Data;
using CyveVik.Gamification.Modules.Polls.Model.Data.Misc;

namespace CyveVik.Gamification.Modules.Polls.Model.Data.Settings
{
	[FirestoreData]
	public abstract class BasePollSettingsData : BaseSettingsData
	{
		[FirestoreProperty]
		public int DelayBefore { get; set; }
	}
	
	[FirestoreData]
	public class FigureColorSettingsData : BasePollSettingsData
	{
		
	}
	
	[FirestoreData]
	public class ThemeSettingsData : BaseSettingsData
	{
		[FirestoreProperty]
		public string Title { get; set; } = string.Empty;
		/// <summary>
		/// Defaults to an empty array, so a missing field yields no themes instead of null.
		/// </summary>
		[FirestoreProperty]
		public string[] Themes { get; set; } = new string[] { };
		[FirestoreProperty]
		public int IndexOffset { get; set; }
	}

	[FirestoreData]
	public abstract class BaseDiagramTableSettingsData : BasePollSettingsData
	{ 
		/// <summary>
		/// Stored as a whole number here, while QuestionsPollData holds QuestionTimeLimit as a
		/// float.
		/// </summary>
		[FirestoreProperty]
		public int QuestionTimeLimit { get; set; }
		[FirestoreProperty]
		public bool CanSelectMany { get; set; }
	}
	
	[FirestoreData]
	public class DiagramPollSettingsData : BaseDiagramTableSettingsData
	{
		[FirestoreProperty]
		public string Question { get; set; } = string.Empty;
		[FirestoreProperty]
		public string[] Answers { get; set; } = new string[] { };
	}
	
	[FirestoreData]
	public class TablePollSettingsData : BaseDiagramTableSettingsData
	{
		/// <summary>
		/// Defaults to 7 when the field is absent.
		/// </summary>
		[FirestoreProperty]
		public int NumInTable { get; set; } = 7;
	}
}
