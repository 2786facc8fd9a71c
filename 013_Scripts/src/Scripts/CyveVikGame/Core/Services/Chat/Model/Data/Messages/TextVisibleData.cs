/*
 * A Firestore-mapped chat message that carries its Text as a visible message.
 */
using Firebase.Firestore;

namespace CyveVik.Core.Services.Chat.Model.Data.Messages
{
    [FirestoreData]
    public class TextVisibleData : VisibleMessageData
    {
        [FirestoreProperty]
        public string Text { get; set; }
    }
}
