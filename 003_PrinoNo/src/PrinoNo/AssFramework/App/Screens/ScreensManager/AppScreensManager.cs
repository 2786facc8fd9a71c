using System.Collections.Generic;
using System.Linq;

namespace PrinoNo.AssFramework.App.Screens.ScreensManager {
    /// <summary>
    /// Shows and hides the screens of an app (the Game app shows several at once)
    /// </summary>
    public class AppScreensManager : IScreensManager {
        private readonly List<BaseScreen> _screens;

        public AppScreensManager(IEnumerable<BaseScreen> screens) => _screens = screens.ToList();

        public void Show<TScreen>() where TScreen : BaseScreen {
            _screens.OfType<TScreen>().FirstOrDefault()?.gameObject.SetActive(true);
        }

        public void HideAll() => _screens.ForEach(s => s.gameObject.SetActive(false));
    }
}
