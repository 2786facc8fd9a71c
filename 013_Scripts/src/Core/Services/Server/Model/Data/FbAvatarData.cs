/*
 * Firestore-mapped object with a single Url string.
 */
using Firebase.Firestore;

namespace CyveVik.Core.Services.Server.Model.Data
{
    [FirestoreData]
    public class FbAvatarData
    {
        [FirestoreProperty] public string Url { get; set; }
    }
}
