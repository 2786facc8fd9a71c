/*
 * Firestore settings for the figure-color poll that add no fields.
 */
using Firebase.Firestore;

namespace CyveVik.Activities.Modules.Polls.Model.Data.Settings
{
    [FirestoreData]
    public class FigureColorSettingsData : BasePollSettingsData
    {
    }
}
