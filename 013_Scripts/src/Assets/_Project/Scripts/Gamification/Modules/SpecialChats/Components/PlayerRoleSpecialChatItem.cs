/*
 * Supplies the channel name for a chat tied to a player role, built by ChannelsUtil from the
 * serialized role value and the visible channel data set in the inspector.
 */
using CyveVik.Core.Model.Common.EnumAttributes.PlayerRole;
using CyveVik.Core.Services.Chat.Model.Data;
using CyveVik.Core.Services.Chat.Model.Utils;
using UnityEngine;

namespace CyveVik.Gamification.Modules.SpecialChats.Components
{
    public class PlayerRoleSpecialChatItem : BaseSpecialChatItem
    {
        [SerializeField]
        private MetaVisibleChannelData _channel;

        [PlayerRoleEnum]
        [SerializeField]
        private int _playerRole;

        protected override string GetChannelName()
        {
            return ChannelsUtil.GetVisiblePlayerRoleChannelName(_playerRole, _channel);
        }
    }
}
