/*
 * Tunable paintball settings with their defaults: speed 20, MaxFlyDuration 2, FallDelay 0.5 and
 * FallMultiplier 0.5. The last three mirror the fields a strike message carries.
 */
using Firebase.Firestore;
using CyveVik.Activities.Model.Data.Scoreboard;

namespace CyveVik.Activities.Modules.Skirmish.Model.Data
{
    [FirestoreData]
    public class PaintballSettingsData : BaseScoreboardSettingsData
    {
        [FirestoreProperty] public float Speed { get; set; } = 20f;
        [FirestoreProperty] public float MaxFlyDuration { get; set; } = 2f;
        [FirestoreProperty] public float FallDelay { get; set; } = 0.5f;
        [FirestoreProperty] public float FallMultiplier { get; set; } = 0.5f;
    }
}
