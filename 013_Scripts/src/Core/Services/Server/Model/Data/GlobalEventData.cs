/*
 * Firestore-mapped event. FirestoreDocId is filled from the document's id, not from a stored
 * field, and CustomData is read as a nested object.
 */
using Firebase.Firestore;

namespace CyveVik.Core.Services.Server.Model.Data
{
    [FirestoreData]
    public class GlobalEventData
    {
        [FirestoreDocumentId] public string FirestoreDocId { get; set; }
        [FirestoreProperty] public int EventId { get; set; }
        [FirestoreProperty] public bool IsPrivate { get; set; }
        [FirestoreProperty] public bool IsActual { get; set; }
        [FirestoreProperty] public EventCustomData CustomData { get; set; }
    }
}
