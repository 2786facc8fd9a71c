/*
 * A player toggle that adds or removes one configured role in a user's role mask and sends the new
 * mask as a hidden private chat command to that user.
 */
using CyveVik.Core.Components.Items;
using CyveVik.Core.Model.Users.EnumAttributes;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Services.Chat;
using CyveVik.Core.Systems.Communication.Model.Data;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;
using UnityEngine;

namespace CyveVik.Activities.Components.Items
{
    public class PlayerRoleToggleItem : BasePlayerToggleItem
    {
        [PlayerRoleEnum]
        [SerializeField]
        private int _requestedPlayerRoleId;

        protected override void HandleValueChanged(bool value)
        {
            var userId = GetUserId();
            var playerRolesMask = UsersModel.GetPlayerRoleMask(userId);
            var roleId = _requestedPlayerRoleId;
            // The toggle value chooses the operation: on adds the role to the mask, off removes
            // it.
            var newPlayerRolesMask = value ? BitMaskUtil.Add(playerRolesMask, roleId) : BitMaskUtil.Remove(playerRolesMask, roleId);

            // Nothing is sent when the mask stays the same, for example when turning on a role the
            // user already has.
            if (newPlayerRolesMask != playerRolesMask)
            {
                var command = new PlayerRoleCommandData()
                {
                    UserId = userId,
                    PlayerRolesMask = newPlayerRolesMask
                };
                ChatService.SendHiddenPrivate(userId, command, true, true);
            }
        }
    }
}
