/*
 * A player toggle that adds or removes one player role on the toggle's user. It computes the new
 * role mask from the user's current mask in UsersModel and sends it as a hidden private chat
 * command. It does not change UsersModel itself.
 */
using UnityEngine;
using CyveVik.Core.Components.Items;
using CyveVik.Core.Model.Common.EnumAttributes.PlayerRole;
using CyveVik.Core.Model.Models.Users;
using CyveVik.Core.Model.Common.Utils;
using CyveVik.Core.Services.Chat;
using CyveVik.Core.Systems.Communication.Model.Data;

namespace CyveVik.Gamification.Components.Items
{
    public class PlayerRoleToggleItem : BasePlayerToggleItem
    {
        [PlayerRoleEnum]
        [SerializeField]
        private int _requestedPlayerRoleId;

        protected override void HandleValueChanged(bool value)
        {
            var userId = GetUserId();
            var oldPlayerRoleMask = UsersModel.GetPlayerRoleMask(userId);
            var affectedRoleId = _requestedPlayerRoleId;

            // On adds the role and off removes it, with PlayerRoleUtil working on the mask.
            var newPlayerRolesMask = value
                ? PlayerRoleUtil.Add(oldPlayerRoleMask, affectedRoleId)
                : PlayerRoleUtil.Remove(oldPlayerRoleMask, affectedRoleId);

            // Nothing is sent when the mask is unchanged, for example when the toggle turns on a
            // role the user already has.
            if (newPlayerRolesMask != oldPlayerRoleMask)
            {
                var data = new PlayerRoleCommandData
                {
                    UserId = userId,
                    PlayerRolesMask = newPlayerRolesMask
                };
                ChatService.SendHiddenPrivate(userId, data, true, true);
            }
        }
    }
}
