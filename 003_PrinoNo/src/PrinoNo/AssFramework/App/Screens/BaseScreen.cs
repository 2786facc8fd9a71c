/*
 * Base for app screens that switch to one another through the screens manager each subclass
 * supplies.
 */
using UnityEngine;
using PrinoNo.AssFramework.App.Screens.ScreensManager;

namespace PrinoNo.AssFramework.App.Screens {
    public abstract class BaseScreen : MonoBehaviour {
        protected abstract IScreensManager ScreensManager { get; }

        // Goes from this screen to another.
        protected void Go<T>() where T : BaseScreen {
            gameObject.SetActive(false);
            ScreensManager.Show<T>();
        }
    }
}
