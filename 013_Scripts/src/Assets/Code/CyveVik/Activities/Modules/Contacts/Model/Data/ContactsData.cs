using CyveVik.Core.Systems.Communication.Model.Data;
using Firebase.Firestore;
using CyveVik.Libs.SerializationLib.Attributes;
using CyveVik.Core.Systems.Communication.Model.Enumerations;
using CyveVik.Core.Systems.Communication.Model.Interfaces;
using CyveVik.Libs.SerializationLib.Data.Observable;

namespace CyveVik.Activities.Modules.Contacts.Model.Data
{
    [FirestoreData]
    public class ContactsData : WithBadgePrivateData
    {
        [FirestoreProperty] public string Email { get; set; }
        [FirestoreProperty] public string Phone { get; set; }
    }
}
