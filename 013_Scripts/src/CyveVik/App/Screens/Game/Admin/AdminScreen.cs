/*
 * Shows or hides each admin subview according to the current user's roles. It does this on enable
 * and again whenever a PlayerRoleData arrives for the current user. Holding the Admin role opens
 * every subview. Any other subview opens only to the role paired with it in UpdateSubviews.
 */
using UnityEngine;
using CyveVik.Activities.Screens.Subviews.Activities;
using CyveVik.App.Screens.Game.Admin.Subviews;
using CyveVik.Core.Constants;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Model.Users.Data;

namespace CyveVik.App.Screens.Game.Admin
{
    /// <summary>
    /// The admin's tools: each subview is open to the player roles that name it (PlayerRoleIds)
    /// </summary>
    public class AdminScreen : BaseGameScreen
    {
        [SerializeField] private PlayersRolesSubview _playersRolesSubview;
        [SerializeField] private SpecialObjectsSubview _specialObjectsSubview;
        [SerializeField] private VideoStreamsSubview _videoStreamsSubview;
        [SerializeField] private WeatherSubview _weatherSubview;
        [SerializeField] private ActivitiesAdminSubview _activitiesAdminSubview;

        protected void OnEnable()
        {
            // The subviews are set before the handler is added, so the screen is right even if no
            // role data arrives.
            UpdateSubviews();

            UsersModel.DataEvents.AddHandler<PlayerRoleData>(PlayerRoleDataHandler);
        }

        protected void OnDisable()
        {
            // The handler is removed on disable, so a hidden screen does not react to role
            // changes.
            UsersModel.DataEvents.RemoveHandler<PlayerRoleData>(PlayerRoleDataHandler);
        }

        private void PlayerRoleDataHandler(PlayerRoleData data)
        {
            // Role changes of other users do not affect what this screen shows.
            if (data.UserId == UsersModel.CurrentUserId)
            {
                UpdateSubviews();
            }
        }

        private void UpdateSubviews()
        {
            OpenIfAllowed(_playersRolesSubview, PlayerRoleIds.PlayerRolesAdmin);
            OpenIfAllowed(_specialObjectsSubview, PlayerRoleIds.SpecialObjectsAdmin);
            OpenIfAllowed(_videoStreamsSubview, PlayerRoleIds.VideoStreamsAdmin);
            OpenIfAllowed(_weatherSubview, PlayerRoleIds.WeatherAdmin);
            OpenIfAllowed(_activitiesAdminSubview, PlayerRoleIds.GameAdmin);
        }

        private static void OpenIfAllowed(BaseAdminSubview subview, int playerRoleId)
        {
            // Admin overrides the role of each individual subview.
            var isAllowed = UsersModel.HasCurrentPlayerRole(PlayerRoleIds.Admin) || UsersModel.HasCurrentPlayerRole(playerRoleId);

            // Show and Hide are called only when the subview's active state must change, so an
            // open subview is not shown again.
            if (isAllowed && !subview.gameObject.activeSelf)
            {
                subview.Show();
            }
            else if (!isAllowed && subview.gameObject.activeSelf)
            {
                subview.Hide();
            }
        }
    }
}
