/*
 * Firestore-mapped object stored as the CustomData of GlobalEventData, holding an event's string
 * fields and an integer version. ExposedEventData copies only LocalizationNames from it.
 */
using Firebase.Firestore;

namespace CyveVik.Core.Services.Server.Model.Data
{
    [FirestoreData]
    public class EventCustomData
    {
        [FirestoreProperty] public string LocalizationNames { get; set; }
        [FirestoreProperty] public string LocalizationDates { get; set; }
        [FirestoreProperty] public string LocalizationAbouts { get; set; }
        [FirestoreProperty] public string PhotoUrl { get; set; }
        [FirestoreProperty] public int EventVersion { get; set; }
        [FirestoreProperty] public string DependenciesObjectAddress { get; set; }
        [FirestoreProperty] public string LocalizationAddress { get; set; }
        [FirestoreProperty] public string CharacterAssetsAddress { get; set; }
        [FirestoreProperty] public string PreparingSceneAddress { get; set; }
        [FirestoreProperty] public string GameSceneAddress { get; set; }
    }
}
