/*
 * Firestore settings for a diagram poll: one question string and its answer strings, both empty by
 * default.
 */
using Firebase.Firestore;

namespace CyveVik.Activities.Modules.Polls.Model.Data.Settings
{
    [FirestoreData]
    public class DiagramPollSettingsData : BaseDiagramTableSettingsData
    {
        [FirestoreProperty]
        public string Question { get; set; } = string.Empty;
        
        [FirestoreProperty]
        public string[] Answers { get; set; } = new string[0];
    }
}
