/*
 * Firestore-mapped profile fields. SignUpMethod is stored as a string, while GlobalUserData keeps
 * a SignUpMethodType.
 */
using Firebase.Firestore;

namespace CyveVik.Core.Services.Server.Model.Data
{
    [FirestoreData]
    public class UserInfoData
    {
        [FirestoreProperty] public string FirstName { get; set; }
        [FirestoreProperty] public string CompanyName { get; set; }
        [FirestoreProperty] public string Position { get; set; }
        [FirestoreProperty] public string SignUpMethod { get; set; }
        [FirestoreProperty] public bool CustomIsEmailVerified { get; set; }
        [FirestoreProperty] public string CustomPhotoUrl { get; set; }
    }
}
