using Firebase.Firestore;
using CyveVik.Libs.SerializationLib.Data.Volatile;

namespace CyveVik.Core.Services.Chat.Model.Data.Messages
{
    /// <summary>
    /// A message shown in a visible channel; its sender is SenderUserId
    /// </summary>
    [FirestoreData]
    public abstract class VisibleMessageData : VolatileVisibleChatData
    {
    }
}
