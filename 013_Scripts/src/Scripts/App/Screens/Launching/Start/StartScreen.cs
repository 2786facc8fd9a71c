/*
 * Entry screen of the launch flow. It shows a loading overlay, subscribes to LauncherModule's
 * loaded, network-failure and update-required events, then starts the launch. When launching data
 * and user are loaded, it applies the received localizations and moves on to language selection.
 */
using CyveVik.App.Modules.Launcher;
using static CyveVik.App.Screens.Common.Popups.BasicPopups;
using CyveVik.App.Screens.Launching.SelectLanguage;
using CyveVik.Core.Modules.Localization;

namespace CyveVik.App.Screens.Launching.Start
{
    public class StartScreen : BaseLaunchingScreen
    {
        private void Start()
        {
            Loading.Show("Loading", false, 5f);
            
            LauncherModule.OnLaunchingAndUserLoaded += LaunchingAndUserLoadedHandler;
            LauncherModule.OnNetworkFail += NetworkFailHandler;
            LauncherModule.OnNeedUpdateApp += ShowNeedUpdatePopup;
            // The handlers are subscribed before Launch so that an event raised during the call is
            // not missed.
            LauncherModule.Launch();
        }

        private void LaunchingAndUserLoadedHandler()
        {
            LocalizationModule.ChangeLocalizations(LauncherModule.LaunchingData.Localizations);
            Loading.Hide();
            Go<SelectLanguageScreen>();
        }

        private static void NetworkFailHandler()
        {
            // wasOk is ignored, so the retry runs no matter how the popup is closed.
            Message.Show("Network error", "TryAgain", wasOk => LauncherModule.RestoreLaunching());
        }
    }
}
