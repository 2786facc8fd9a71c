/*
 * Per-user session data under id 6 naming the voice chat a user is in; a null or empty name means
 * the user is in none.
 */
using Firebase.Firestore;
using CyveVik.Libs.SerializationLib.Data.Stored.User;

namespace CyveVik.Core.Model.Users.Data
{
    [FirestoreData]
    public class VoiceChatData : SessionUserData
    {
        public const int Id = 6;

        public bool IsNotInVoiceChat => string.IsNullOrEmpty(VoiceChatName);
        public bool IsInVoiceChat => !IsNotInVoiceChat;
        
        [FirestoreProperty]
        public string VoiceChatName { get; set; } = string.Empty;

        public VoiceChatData()
        {
            DataId = Id;
        }
    }
}
