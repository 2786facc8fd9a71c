/*
 * A condition that holds while a user has the configured player role. The user id comes from an
 * IUserIdProvider set up from the configured mode on first access. Role-data events from
 * UsersModel re-check the condition only when they concern that same user.
 */
using UnityEngine;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Model.Users.Data;
using CyveVik.Core.Model.Users.Enumerations;
using CyveVik.Core.Model.Users.EnumAttributes;
using CyveVik.Core.Model.Users.Interfaces;
using CyveVik.Core.Model.Users.Utils;
using PrinoNo.CoreLib.Components.Conditions;
using PrinoNo.EnumLib.Model.Interfaces;

namespace CyveVik.Activities.Components.Conditions
{
    public class PlayerRoleCondition : BaseConditionChecker, IWithEnum
    {
        #region Fields

        [SerializeField] private UserIdProviderMode _userIdProviderMode;
        [PlayerRoleEnum]
        [SerializeField] private int _requestedPlayerRoleId;
        
        private IUserIdProvider _userIdProvider;
        
        #endregion


        /// <summary>
        /// Exposes the configured role id to other code as read-only.
        /// </summary>
        public int RequestedPlayerRoleId => _requestedPlayerRoleId;
        

        #region Data processing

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
        
        #endregion



        #region Handlers

        private void PlayerRoleHandler(PlayerRoleData data)
        {
            // Role events for other users are skipped, so one user's role change does not re-check
            // conditions bound to other users.
            if (UserIdProvider.UserId == data.UserId)
            {
                UpdateStateImpl();
            }
        }

        #endregion



        #region Service methods

        private IUserIdProvider UserIdProvider
        {
            get
            {
                // The field is passed by ref together with this game object and the mode. Every
                // read of UserIdProvider goes through this call before returning the field.
                UserIdProviderUtil.InitUserIdProviderIfNotYet(ref _userIdProvider, gameObject, _userIdProviderMode);

                return _userIdProvider;
            }
        }

        #endregion
    }
}
