using Firebase.Firestore;
using CyveVik.Libs.SerializationLib.Data.Volatile;

namespace CyveVik.Core.Services.Chat.Model.Data
{
    /// <summary>
    /// Sent privately to the users chosen for a custom visible channel: they subscribe it
    /// </summary>
    [FirestoreData]
    public class CustomChannelInviteData : VolatilePrivateData
    {
        [FirestoreProperty]
        public string ChannelName { get; set; }

        [FirestoreProperty]
        public string AvatarAddress { get; set; }
    }
}
