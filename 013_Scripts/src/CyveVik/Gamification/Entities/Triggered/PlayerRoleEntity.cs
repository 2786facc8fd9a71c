/*
 * Lets the player take a role by gaze. If any restriction names a role the user already holds,
 * that restriction's message is shown instead. Otherwise a confirmation popup leads to
 * SendPlayerRole, which adds the role to the user's mask and broadcasts the updated user.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static CyveVik.App.Screens.Common.Popups.BasicPopups;
using CyveVik.Core.Model.Common.EnumAttributes.PlayerRole;
using CyveVik.Core.Model.Common.Enumerations;
using CyveVik.Core.Model.Common.Utils;
using CyveVik.Core.Model.Models.Users;
using CyveVik.Core.Model.Models.Users.Data;
using CyveVik.Core.Systems.Communication;

namespace CyveVik.Gamification.Entities.Triggered {
    public class PlayerRoleEntity : BaseTriggeredEntity {
        [PlayerRoleEnum] [SerializeField] private int _requestedPlayerRoleId;

        [SerializeField] private string _confirmLocalizationId;
        [SerializeField] private string _requestedLocalizationId;

        [SerializeField] private List<Restriction> _restrictions;


        protected override void HandleTriggerAction() {
            // Find returns the first match in list order, so earlier entries decide which message
            // appears when several restrictions match.
            Restriction restriction = _restrictions.Find(r => UsersModel.HasCurrentPlayerRole(r._restrictedPlayerRoleId));
            if (restriction != null) {
                Message.ShowWith(restriction._restrictedLocalizationId, "Ok");
            }
            else {
                Confirm.ShowWith(_confirmLocalizationId, SendPlayerRole);
            }
        }

        private void SendPlayerRole() {
            long maskWithRequested = PlayerRoleUtil.Add(UsersModel.CurrentPlayerRoleMask, _requestedPlayerRoleId);
            // The mask is written before sending, so the sent session user already carries the
            // requested role.
            UsersModel.CurrentPlayerRole.Mask = maskWithRequested;

            CommunicationSystem.SendSessionUser(UsersModel.CurrentPlayerRole, VolatileLevel.NearbyRooms, true, true);

            Message.ShowWith(_requestedLocalizationId, "Cool");
        }


        /// <summary>
        /// Pairs a role that blocks the request with the localization id shown when it does.
        /// </summary>
        [Serializable]
        private class Restriction {
            [PlayerRoleEnum] [SerializeField] public int _restrictedPlayerRoleId;

            [SerializeField] public string _restrictedLocalizationId;
        }
    }
}
