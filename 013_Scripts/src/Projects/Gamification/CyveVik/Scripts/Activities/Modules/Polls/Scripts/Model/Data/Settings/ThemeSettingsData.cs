/*
 * Firestore settings for a theme display: a title, a list of theme strings and an integer
 * IndexOffset, with empty defaults.
 */
using Firebase.Firestore;
using CyveVik.Activities.Model.Data;

namespace CyveVik.Activities.Modules.Polls.Model.Data.Settings
{
    [FirestoreData]
    public class ThemeSettingsData : BaseSettingsData
    {
        [FirestoreProperty]
        public int IndexOffset { get; set; }
        
        [FirestoreProperty]
        public string Title { get; set; } = string.Empty;

        [FirestoreProperty]
        public string[] Themes { get; set; } = new string[0];
    }
}
