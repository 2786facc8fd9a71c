namespace CyveVik.Core.Services.Chat.Model.Data
{
    /// <summary>
    /// A channel that the chat screen shows: a public one (room, player role, custom) by its chat channel name, or
    /// a private one whose ChannelName is the other user's id
    /// </summary>
    public class VisibleChannelData
    {
        public string ChannelName { get; set; }
        public string VisibleName { get; set; }
        public string AvatarAddress { get; set; }
        public bool IsPublic { get; set; }
    }
}
