/*
 * Abstract Firestore-serializable base for scoreboard settings that adds nothing to
 * BaseSettingsData.
 */
using Firebase.Firestore;

namespace CyveVik.Activities.Model.Data.Scoreboard
{
    [FirestoreData]
    public abstract class BaseScoreboardSettingsData : BaseSettingsData
    {
    }
}
