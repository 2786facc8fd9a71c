/*
 * Prepares the game app by setting the debug level and starting communication, network and voice
 * in that order, then launches by showing the connecting screen.
 */
using CyveVik.App.Screens.Game.Connecting;
using CyveVik.Core.Services.Network;
using CyveVik.Core.Services.Voice;
using CyveVik.Core.Systems.Communication;

namespace CyveVik.App.Apps.Game
{
    public class GameApp : BaseRelaunchApp<GameApp>
    {
        protected override void PrepareApp()
        {
            SetDebugLevel();

            CommunicationSystem.Init();
            NetworkService.Init();
            VoiceService.Init();
        }

        protected override void LaunchApp()
        {
            ScreensManager.Show<ConnectingScreen>();
        }
    }
}
