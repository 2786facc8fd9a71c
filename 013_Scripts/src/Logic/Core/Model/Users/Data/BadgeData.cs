/*
 * Per-user session badge under id 1 with name, position, company and photo URL, all starting
 * empty.
 */
using Firebase.Firestore;
using CyveVik.Libs.SerializationLib.Data.Stored.User;

namespace CyveVik.Core.Model.Users.Data
{
    [FirestoreData]
    public class BadgeData : SessionUserData
    {
        public const int Id = 1;

        [FirestoreProperty]
        public string Name { get; set; } = string.Empty;

        [FirestoreProperty]
        public string Position { get; set; } = string.Empty;

        [FirestoreProperty]
        public string Company { get; set; } = string.Empty;

        [FirestoreProperty]
        public string PhotoUrl { get; set; } = string.Empty;


        public BadgeData()
        {
            DataId = Id;
        }

        public string GetInfo()
        {
            // The separator appears only when both parts are non-empty: position "A" with company
            // "B" gives "A, B", while "A" with an empty company gives "A".
            var middle = Position.Length > 0 && Company.Length > 0 ? ", " : string.Empty;
            
            return $"{Position}{middle}{Company}";
        }
    }
}
