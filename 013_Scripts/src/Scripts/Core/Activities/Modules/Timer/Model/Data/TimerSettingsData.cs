/*
 * Firestore-mapped timer settings: a duration in seconds plus three caption strings that start
 * empty rather than null.
 */
using CyveVik.Activities.Model.Data;
using Firebase.Firestore;

namespace CyveVik.Activities.Modules.Timer.Model.Data
{
    [FirestoreData]
    public class TimerSettingsData: BaseSettingsData
    {
        [FirestoreProperty] public int ActiveDurationInSeconds { get; set; }
        [FirestoreProperty] public string OptionalStartCaption { get; set; } = string.Empty;
        [FirestoreProperty] public string OptionalEndCaption { get; set; } = string.Empty;
        [FirestoreProperty] public string TimerRunningCaption { get; set; } = string.Empty;
    }
}
