/*
 * Firestore settings for a table poll; NumInTable is 7 until it is set.
 */
using Firebase.Firestore;

namespace CyveVik.Activities.Modules.Polls.Model.Data.Settings
{
    [FirestoreData]
    public class TablePollSettingsData : BaseDiagramTableSettingsData
    {
        [FirestoreProperty]
        public int NumInTable { get; set; } = 7;
    }
}
