/*
 * Firestore settings base for polls that adds an integer DelayBefore to the shared settings.
 */
using Firebase.Firestore;
using CyveVik.Activities.Model.Data;

namespace CyveVik.Activities.Modules.Polls.Model.Data.Settings
{
    [FirestoreData]
    public abstract class BasePollSettingsData : BaseSettingsData
    {
        [FirestoreProperty]
        public int DelayBefore { get; set; }
    }
}
