/*
 * A condition that holds while a chosen user has the configured player role in UsersModel. The
 * user is supplied by an IUserIdProvider built on first use from the serialized provider mode and
 * this GameObject. The condition re-evaluates on PlayerRoleData events, but only for that user's
 * events.
 */
using UnityEngine;
using CyveVik.Core.Model.Common.EnumAttributes.PlayerRole;
using CyveVik.Core.Model.Common.Enumerations;
using CyveVik.Core.Model.Common.Interfaces;
using CyveVik.Core.Model.Common.Utils;
using CyveVik.Core.Model.Models.Users;
using CyveVik.Core.Model.Models.Users.Data;
using PrinoNo.CoreLib.Components.Conditions;
using PrinoNo.EnumLib.Model.Interfaces;

namespace CyveVik.Gamification.Components.Conditions
{
    public class PlayerRoleCondition : BaseConditionChecker, IWithEnum
    {
        [SerializeField]
        private UserIdProviderMode _userIdProviderMode;
        [PlayerRoleEnum]
        [SerializeField]
        private int _requestedPlayerRoleId;

        /// <summary>
        /// Stays null until the UserIdProvider property first runs, which creates and caches it.
        /// </summary>
        private IUserIdProvider _userIdProvider;

        protected override void AddHandlersImpl()
        {
            UsersModel.DataEvents.AddHandler<PlayerRoleData>(PlayerRoleHandler);
        }

        protected override void RemoveHandlersImpl()
        {
            UsersModel.DataEvents.RemoveHandler<PlayerRoleData>(PlayerRoleHandler);
        }

        protected override bool IsConditionRespected()
        {
            return UsersModel.HasPlayerRole(UserIdProvider.UserId, _requestedPlayerRoleId);
        }

        private void PlayerRoleHandler(PlayerRoleData data)
        {
            // Role data arrives for every user, so events for anyone other than the tracked user
            // cause no re-evaluation.
            if (UserIdProvider.UserId != data.UserId) return;
            UpdateStateImpl();
        }

        /// <summary>
        /// Creates the provider on first read and hands back the cached one afterwards, so the
        /// handlers and the check always use the same provider.
        /// </summary>
        private IUserIdProvider UserIdProvider
        {
            get
            {
                UserIdProviderUtil.InitUserIdProviderIfNotYet(ref _userIdProvider, gameObject, _userIdProviderMode);
                return _userIdProvider;
            }
        }

        public int RequestedPlayerRoleId => _requestedPlayerRoleId;
    }
}
