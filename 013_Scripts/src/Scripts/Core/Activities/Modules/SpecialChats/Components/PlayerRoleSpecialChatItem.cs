/*
 * Chat toggle for a role-based channel, whose name ChannelsUtil builds from the inspector's player
 * role and channel data.
 */
using CyveVik.Core.Model.Users.EnumAttributes;
using CyveVik.Core.Services.Chat.Model.Data;
using CyveVik.Core.Services.Chat.Model.Utils;
using UnityEngine;

namespace CyveVik.Activities.Modules.SpecialChats.Components
{
    public class PlayerRoleSpecialChatItem: BaseSpecialChatItem
    {
        #region Inspector

        [SerializeField] private MetaVisibleChannelData _channel = default;
        [SerializeField] [PlayerRoleEnum] private int _playerRole = default;

        #endregion

        #region Service methods

        protected override string GetChannelName() =>
            ChannelsUtil.GetVisiblePlayerRoleChannelName(_playerRole, _channel);

        #endregion
    }
}
