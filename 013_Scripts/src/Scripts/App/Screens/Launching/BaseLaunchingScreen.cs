/*
 * Base for the launching-flow screens that adds two shared popups. The update-required popup's OK
 * opens the app download link from LaunchingData, when there is one, and then quits. The other
 * popup is a plain try-again message.
 */
using CyveVik.App.Apps.Launching;
using CyveVik.App.Modules.Launcher;
using CyveVik.App.Screens.Common;
using static CyveVik.App.Screens.Common.Popups.BasicPopups;

namespace CyveVik.App.Screens.Launching
{
    public class BaseLaunchingScreen : BaseCyveVikScreen<LaunchingApp>
    {
        protected static void ShowNeedUpdatePopup()
        {
            Message.Show("Need Update Application", "Go download", wasOkClicked =>
            {
                if(wasOkClicked)
                {
                    OpenUrlIfNeedAndQuit(LauncherModule.LaunchingData.AppUrl);
                }
            });
        }

        protected static void ShowTryAgainPopup()
        {
            Message.Show("TryAgain", "Ok");
        }

        private static void OpenUrlIfNeedAndQuit(string pageUrl)
        {
            if (!string.IsNullOrEmpty(pageUrl))
            {
                UnityEngine.Application.OpenURL(pageUrl);
            }
            // Quit runs whether or not a URL was opened, so clicking OK on the update popup always
            // ends the app.
            UnityEngine.Application.Quit();
        }
    }
}
