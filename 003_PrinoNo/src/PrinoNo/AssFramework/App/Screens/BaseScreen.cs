using UnityEngine;
using PrinoNo.AssFramework.App.Screens.ScreensManager;

namespace PrinoNo.AssFramework.App.Screens {
    public abstract class BaseScreen : MonoBehaviour {
        protected abstract IScreensManager ScreensManager { get; }

        protected void Go<T>() where T : BaseScreen => ScreensManager.Show<T>();
    }
}
