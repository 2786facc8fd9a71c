using System.Collections.Generic;
using System.Linq;

namespace PrinoNo.AssFramework.App.Screens.ScreensManager {
    /// <summary>
    /// Shows one screen of an app at a time
    /// </summary>
    public class AppScreensManager : IScreensManager {
        private readonly List<BaseScreen> _screens;

        public AppScreensManager(IEnumerable<BaseScreen> screens) => _screens = screens.ToList();

        public void Show<TScreen>() where TScreen : BaseScreen {
            _screens.Where(s => !(s is TScreen)).ToList().ForEach(s => s.gameObject.SetActive(false));
            _screens.OfType<TScreen>().FirstOrDefault()?.gameObject.SetActive(true);
        }

        public void HideAll() => _screens.ForEach(s => s.gameObject.SetActive(false));
    }
}
