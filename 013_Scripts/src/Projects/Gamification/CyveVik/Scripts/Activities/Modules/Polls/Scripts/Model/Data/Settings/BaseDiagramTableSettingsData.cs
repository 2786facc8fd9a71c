/*
 * Firestore settings shared by diagram and table polls. The time limit is stored as int here,
 * while QuestionsPollData holds a float.
 */
using Firebase.Firestore;

namespace CyveVik.Activities.Modules.Polls.Model.Data.Settings
{
    [FirestoreData]
    public abstract class BaseDiagramTableSettingsData : BasePollSettingsData
    {
        [FirestoreProperty]
        public int QuestionTimeLimit { get; set; }
        
        [FirestoreProperty]
        public bool CanSelectMany { get; set; }
    }
}
