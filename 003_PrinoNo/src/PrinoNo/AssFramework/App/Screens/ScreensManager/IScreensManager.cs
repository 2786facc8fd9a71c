/*
 * Declares how a screen is shown by its type and how every screen is hidden.
 */
namespace PrinoNo.AssFramework.App.Screens.ScreensManager {
    public interface IScreensManager {
        void Show<TScreen>() where TScreen : BaseScreen;

        void HideAll();
    }
}
