/*
 * Firestore-mapped settings of a presentation game, holding the URL of the slide list.
 */
using Firebase.Firestore;
using CyveVik.Gamification.Model.Data;

namespace CyveVik.Gamification.Modules.Presentations.Model.Data
{
    [FirestoreData]
    public class PresentationSettingsData : BaseSettingsData
    {
        [FirestoreProperty]
        public string SlidesUrl { get; set; } = string.Empty;
    }
}
