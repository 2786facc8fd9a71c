/*
 * Firestore-mapped timer settings: a duration in seconds plus three caption strings. The captions
 * default to empty rather than null, and the caption checks elsewhere treat empty as absent.
 */
using Firebase.Firestore;
using CyveVik.Gamification.Model.Data;

namespace CyveVik.Gamification.Modules.Timer.Model.Data
{
    [FirestoreData]
    public class TimerSettingsData : BaseSettingsData
    {
        [FirestoreProperty] public int ActiveDurationInSeconds { get; set; }
        
        [FirestoreProperty] public string OptionalStartCaption { get; set; } = string.Empty;
        [FirestoreProperty] public string OptionalEndCaption { get; set; } = string.Empty;
        [FirestoreProperty] public string TimerRunningCaption { get; set; } = string.Empty;
    }
}
