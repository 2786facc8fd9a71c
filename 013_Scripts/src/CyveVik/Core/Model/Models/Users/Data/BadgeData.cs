/*
 * Session user data under the Badge id holding a user's display profile, with every text
 * defaulting to empty.
 */
using System;
using Firebase.Firestore;
using CyveVik.Core.Model.Common.Data.Firestore.Stored.User;

namespace CyveVik.Core.Model.Models.Users.Data
{
    [FirestoreData]
    public class BadgeData : SessionUserData
    {
        [FirestoreProperty] public string Name { get; set; } = String.Empty;
        [FirestoreProperty] public string Position { get; set; } = String.Empty;
        [FirestoreProperty] public string Company { get; set; } = String.Empty;
        [FirestoreProperty] public string PhotoUrl { get; set; } = String.Empty;

        public BadgeData()=>DataId = (int)UserDataId.Badge;
        
        
        public string GetInfo()
        {
            // Adds the comma only when both parts are present: Lead and Studio give "Lead,
            // Studio", while Lead with no company gives "Lead".
            bool separator = Position.Length > 0 && Company.Length > 0;
            return Position + (separator ? ", " : string.Empty) + Company;
        }
    }
}
