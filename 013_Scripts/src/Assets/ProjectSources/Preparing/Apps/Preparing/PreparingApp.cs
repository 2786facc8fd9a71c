/*
 * Shows the badge screen on launch and, once this app finishes, starts game content loading behind
 * a loading popup.
 */
using CyveVik.App.Screens.Preparing.Badge;
using CyveVik.App.Services.Content;
using static CyveVik.App.Screens.Common.Popups.BasicPopups;

namespace CyveVik.App.Apps.Preparing
{
    public class PreparingApp : BaseRelaunchApp<PreparingApp>
    {
        protected override void PrepareApp()
        {
            SetDebugLevel();

            // Removing before adding keeps one subscription if PrepareApp runs again.
            OnFinished -= LoadGame;
            OnFinished += LoadGame;
        }

        /// <summary>
        /// The quit flag is ignored.
        /// </summary>
        private static void LoadGame(bool wasQuit)
        {
            ContentService.StartGameLoading();
            Loading.Show("Loading", ContentService.GetGameProgress, ContentService.IsGameLoaded);
        }
        
        protected override void LaunchApp()
        {
            ScreensManager.Show<BadgeScreen>();
        }
    }
}
