using CyveVik.Core.Services.Chat.Constants;
using CyveVik.Core.Services.Chat.Model.Data;

namespace CyveVik.Core.Services.Chat.Model.Utils
{
    public static class ChannelsUtil
    {
        /// <summary>
        /// The chat channel of a player role's visible channel: its prefix, the role, and the name it shows
        /// </summary>
        public static string GetVisiblePlayerRoleChannelName(int playerRoleId, MetaVisibleChannelData meta) =>
            ChannelNames.VisiblePlayerRolePrefix + playerRoleId + ChannelNames.VisibleNamePrefix + meta.VisibleName;
    }
}
