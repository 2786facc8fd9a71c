using CyveVik.App.Screens.Preparing.Badge;

namespace CyveVik.App.Apps.Preparing
{
    public class PreparingApp : BaseRelaunchApp<PreparingApp>
    {
        protected override void PrepareApp()
        {
            SetDebugLevel();
        }
        
        protected override void LaunchApp()
        {
            ScreensManager.Show<BadgeScreen>();
        }
    }
}
