/*
 * A reduced copy of GlobalEventData with id, flags and names. The parameterless constructor lets
 * Firestore create it when reading.
 */
using Firebase.Firestore;

namespace CyveVik.Core.Services.Server.Model.Data
{
    [FirestoreData]
    public class ExposedEventData
    {
        [FirestoreProperty] public int EventId { get; set; }
        [FirestoreProperty] public bool IsPrivate { get; set; }
        [FirestoreProperty] public bool IsActual { get; set; }
        [FirestoreProperty] public string LocalizationNames { get; set; }

        public ExposedEventData()
        {
        }

        public ExposedEventData(GlobalEventData data)
        {
            EventId = data.EventId;
            IsPrivate = data.IsPrivate;
            IsActual = data.IsActual;
            // When CustomData is null, LocalizationNames is null.
            LocalizationNames = data.CustomData?.LocalizationNames;
        }
    }
}
