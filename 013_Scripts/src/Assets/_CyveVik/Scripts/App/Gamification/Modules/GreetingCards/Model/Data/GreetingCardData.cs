/*
 * Firestore-mapped chat payload for one greeting card. It holds the design index, two text lines
 * and the sender's display name; SendCardByChatTo writes it and GreetingCardDataHandler reads it.
 */
using Firebase.Firestore;
using CyveVik.Core.Model.Common.Data.Firestore.Volatile;

namespace CyveVik.Gamification.Modules.GreetingCards.Model.Data
{
    //--------------------------------------------------------------------------------------------------------------
    [FirestoreData]
    public class GreetingCardData : VolatilePrivateData
    {
        [FirestoreProperty] public int CardIndex { get; set; }
        [FirestoreProperty] public string FirstText { get; set; }
        [FirestoreProperty] public string SecondText { get; set; }
        [FirestoreProperty] public string SenderName { get; set; }
    }   
}
