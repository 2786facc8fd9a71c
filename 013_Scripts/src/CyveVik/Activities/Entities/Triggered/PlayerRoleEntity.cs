using System.Collections.Generic;
using CyveVik.Core.Model.Users;
using static CyveVik.App.Screens.Common.Popups.BasicPopups;
using CyveVik.Core.Systems.Communication;
using CyveVik.Core.Entities;
using CyveVik.Core.Model.Users.Data;
using CyveVik.Core.Model.Users.EnumAttributes;
using CyveVik.Libs.SerializationLib.Enumerations;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;
using UnityEngine;

namespace CyveVik.Activities.Entities.Triggered
{
    /// <summary>
    /// When triggered, this entity lets the player request an extra player role. If the player
    /// already holds a restricted role, that restriction's message is shown instead. Otherwise a
    /// confirmation is shown, and on confirm the requested role is added to the current role mask
    /// and the user is sent to the session.
    /// </summary>
    public class PlayerRoleEntity : BaseTriggeredEntity
    {
        [PlayerRoleEnum]
        [SerializeField] private int _requestedPlayerRoleId;
        [SerializeField] private List<Restriction> _restrictions;
        [SerializeField] private string _confirmLocalizationId;
        [SerializeField] private string _requestedLocalizationId;

        
        protected override void HandleTriggerAction()
        {
            // The first restriction whose role the player currently holds wins, so list order
            // decides which message is shown.
            var restriction = _restrictions.Find(r => UsersModel.HasCurrentPlayerRole(r._restrictedPlayerRoleId));

            if (restriction != null)
            {
                Message.Show(restriction._restrictedLocalizationId, "Ok");
            }
            else
            {
                Confirm.Show(_confirmLocalizationId, SendPlayerRole);
            }
        }
        
        private void SendPlayerRole()
        {
            // The requested role is combined into a copy of the current mask, which is then stored
            // on CurrentPlayerRole before sending.
            var mask = BitMaskUtil.Add(UsersModel.CurrentPlayerRoleMask, _requestedPlayerRoleId);

            UsersModel.CurrentPlayerRole.Mask = mask;
            // The updated role is broadcast with VolatileLevel.NearbyRooms.
            CommunicationSystem.SendSessionUser(UsersModel.CurrentPlayerRole, VolatileLevel.NearbyRooms);
            Message.Show(_requestedLocalizationId, "Cool");
        }
        
        /// <summary>
        /// Pairs a blocking role with the localization id of the message shown when the player
        /// holds it.
        /// </summary>
        [System.Serializable]
        private class Restriction
        {
            [PlayerRoleEnum]
            [SerializeField] public int _restrictedPlayerRoleId;
            [SerializeField] public string _restrictedLocalizationId;
        }
    }
}
