/*
 * Firestore-mapped settings of a presentation activity, holding the slides-list URL; the default
 * empty string means the entity loads nothing.
 */
using CyveVik.Activities.Model.Data;
using Firebase.Firestore;

namespace CyveVik.Activities.Modules.Presentations.Model.Data
{
    [FirestoreData]
    public class PresentationSettingsData : BaseSettingsData
    {
        [FirestoreProperty]
        public string SlidesUrl { get; set; } = string.Empty;
    }
}
