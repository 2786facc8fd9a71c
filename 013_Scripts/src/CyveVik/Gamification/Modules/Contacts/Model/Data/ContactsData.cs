/*
 * Chat payload that adds email and phone to the badge-carrying private data, sent and received by
 * ContactsModule.
 */
using Firebase.Firestore;
using CyveVik.Core.Systems.Communication.Model.Data;

namespace CyveVik.Gamification.Modules.Contacts.Model.Data {
    [FirestoreData]
    public class ContactsData : WithBadgePrivateData {
        [FirestoreProperty] public string Email { get; set; }

        [FirestoreProperty] public string Phone { get; set; }
    }
}
