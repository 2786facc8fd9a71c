/*
 * Firestore-mapped per-event user entry: a document id and a 64-bit role mask.
 */
using Firebase.Firestore;

namespace CyveVik.Core.Services.Server.Model.Data
{
    [FirestoreData]
    public class UserEventData
    {
        [FirestoreDocumentId] public string FirestoreDocId { get; set; }
        [FirestoreProperty] public long PlayerRolesMask { get; set; }
    }
}
