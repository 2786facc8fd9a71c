/*
 * Shows a loading indicator, starts the connection and, after a fixed delay through
 * CoroutinesUtil, moves the player into the game. A random pose in the configured location becomes
 * the start pose, then every screen is hidden and the gameplay, chat and admin screens are shown.
 */
using static CyveVik.App.Screens.Common.Popups.BasicPopups;
using CyveVik.App.Screens.Game.Admin;
using CyveVik.App.Screens.Game.Chat;
using CyveVik.App.Screens.Game.Gameplay;
using CyveVik.App.Systems.Gameplay;
using CyveVik.Core.Systems.Communication;
using CyveVik.Core.Systems.Navigation;
using CyveVik.Core.Systems.Navigation.Model.EnumAttributes;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.App.Screens.Game.Connecting
{
    public class ConnectingScreen : BaseGameScreen
    {
        [LocationEnum, UnityEngine.SerializeField] private int _locationId;

        protected void OnEnable()
        {
            Loading.Show("Connecting", false, 13);

            CommunicationSystem.Connect();

            CoroutinesUtil.CallAfter(12, this, GoNext);
        }

        private void GoNext()
        {
            var pose = NavigationSystem.GetLocation(_locationId).GetRandomPose();

            NavigationSystem.TrackPositionOnce(pose.position);

            GameplaySystem.SetStartPose(pose);

            Loading.Hide();
            // HideAll runs before the Show calls, so the three game screens are the ones left
            // visible.
            ScreensManager.HideAll();
            ScreensManager.Show<GameplayScreen>();
            ScreensManager.Show<ChatScreen>();
            ScreensManager.Show<AdminScreen>();
        }
    }
}
