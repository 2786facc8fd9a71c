/*
 * Base screen for app type T that gets its screens manager from BaseApp for T and can quit the
 * application, but only after the user confirms.
 */
using PrinoNo.AssFramework.App;
using PrinoNo.AssFramework.App.Screens;
using UnityEngine;
using PrinoNo.AssFramework.App.Screens.ScreensManager;
using static CyveVik.App.Screens.Common.Popups.BasicPopups;

namespace CyveVik.App.Screens.Common
{
    public abstract class BaseCyveVikScreen<T> : BaseScreen where T : BaseApp
    {
        protected override IScreensManager ScreensManager => BaseApp.GetScreensManager<T>();

        protected void QuitIfConfirm()
        {
            Confirm.Show("SureExit", Application.Quit);
        }
    }
}
