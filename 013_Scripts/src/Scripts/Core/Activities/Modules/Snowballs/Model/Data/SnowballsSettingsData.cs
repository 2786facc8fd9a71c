/*
 * Firestore-mapped settings for the snowballs activity, adding nothing to the scoreboard settings.
 */
using Firebase.Firestore;
using CyveVik.Activities.Model.Data.Scoreboard;

namespace CyveVik.Activities.Modules.Snowballs.Model.Data
{
    [FirestoreData]
    public class SnowballsSettingsData: BaseScoreboardSettingsData { }
}
