/*
 * Firestore-mapped admin flag. IsUserAdmin just returns it.
 */
using Firebase.Firestore;

namespace CyveVik.Core.Services.Server.Model.Data
{
    [FirestoreData]
    public class UserPrivateInfoData
    {
        [FirestoreProperty] public bool IsAdmin { get; set; }

        public bool IsUserAdmin() => IsAdmin;
    }
}
