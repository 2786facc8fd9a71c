/*
 * Hidden private chat payload for a greeting card: the prefab index, both text lines and the
 * sender's name.
 */
using Firebase.Firestore;
using CyveVik.Libs.SerializationLib.Data.Volatile;

namespace CyveVik.Activities.Modules.GreetingCards.Model.Data
{
    [FirestoreData]
    public class GreetingCardData : VolatilePrivateData
    {
        [FirestoreProperty]
        public int CardIndex { get; set; }
        [FirestoreProperty]
        public string FirstText { get; set; }
        [FirestoreProperty]
        public string SecondText { get; set; }
        [FirestoreProperty]
        public string SenderName { get; set; }
    }
}
