using UnityEngine;
using CyveVik.Activities.Screens.Subviews.Activities;
using CyveVik.App.Screens.Game.Admin.Subviews;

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
            // FILL: open the subviews that the current user's player roles allow (Admin: all; PlayerRolesAdmin:
            // _playersRolesSubview; SpecialObjectsAdmin: _specialObjectsSubview; VideoStreamsAdmin:
            // _videoStreamsSubview; WeatherAdmin: _weatherSubview; GameAdmin: the activities' subview), and follow the
            // role changes (UsersModel.DataEvents of PlayerRoleData); a user without an admin role gets none
        }
    }
}
