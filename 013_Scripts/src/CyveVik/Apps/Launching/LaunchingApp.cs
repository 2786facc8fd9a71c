using CyveVik.App.Screens.Launching.Start;
using CyveVik.Core.Services.Server;

namespace CyveVik.App.Apps.Launching
{
  public class LaunchingApp : BaseRelaunchApp<LaunchingApp>
  {
    /// <summary>
    /// 1. Подготовка приложения к запуску
    /// </summary>
    protected override void PrepareApp()
    {
      ServerService.Init();
      ServerService.RequestServerTimeSync();

      SetDebugLevel();
    }

    /// <summary>
    /// 3. Запуск приложения
    /// </summary>
    protected override void LaunchApp() => ScreensManager.Show<StartScreen>();
  }
}
