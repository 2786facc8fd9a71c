/*
 * Session user data under the VoiceChat id; the user counts as in voice chat exactly when
 * VoiceChatName is neither null nor empty.
 */
using Firebase.Firestore;
using CyveVik.Core.Model.Common.Data.Firestore.Stored.User;

namespace CyveVik.Core.Model.Models.Users.Data
{
    [FirestoreData]
    public class VoiceChatData : SessionUserData
    {
        [FirestoreProperty] public string VoiceChatName { get; set; } = string.Empty;
        
        public VoiceChatData() => DataId = (int)UserDataId.VoiceChat;

        public bool IsNotInVoiceChat => string.IsNullOrEmpty(VoiceChatName);
        public bool IsInVoiceChat => !IsNotInVoiceChat;
    }
}
