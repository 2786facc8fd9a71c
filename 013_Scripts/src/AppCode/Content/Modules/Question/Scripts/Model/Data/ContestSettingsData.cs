/*
 * Firestore-mapped scoreboard settings for contests, adding nothing to the base class.
 */
using Firebase.Firestore;
using CyveVik.Activities.Model.Data.Scoreboard;

namespace CyveVik.Activities.Modules.Questions.Model.Data
{
	[FirestoreData]
	public class ContestSettingsData : BaseScoreboardSettingsData
	{
	}
}
