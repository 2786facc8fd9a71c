/*
 * Launch sequence: PrepareApp starts server services, time sync, localization and the debug level,
 * and hooks LoadEventContent to OnFinished. LaunchApp shows the start screen. Once finished, event
 * content loading begins behind a loading screen, with a retry message on failure.
 */
using CyveVik.App.Screens.Launching.Start;
using CyveVik.App.Services.Content;
using CyveVik.Core.Modules.Localization;
using CyveVik.Core.Services.Server;
using static CyveVik.App.Screens.Common.Popups.BasicPopups;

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
      LocalizationModule.Init();

      SetDebugLevel();

      // Removing before adding keeps a repeated PrepareApp from subscribing twice. The content
      // events below follow the same pattern.
      OnFinished -= LoadEventContent;
      OnFinished += LoadEventContent;
    }

    /// <summary>
    /// 4. The chosen event's content is loaded, up to its Preparing scene
    /// </summary>
    private static void LoadEventContent(bool wasQuit)
    {
      ContentService.OnLocalizationLoaded -= LocalizationModule.AddLocalization;
      ContentService.OnLocalizationLoaded += LocalizationModule.AddLocalization;
      ContentService.OnLoadingFail -= ShowLoadingFail;
      ContentService.OnLoadingFail += ShowLoadingFail;

      ContentService.Init();
      ContentService.UpgradeSteps();
      ContentService.StartPreparingLoading();
      // The loading screen is given the progress and completion checks as delegates rather than
      // values.
      Loading.Show("Loading", ContentService.GetPreparingProgress, ContentService.IsPreparingLoaded);
    }

    /// <summary>
    /// The retry button resumes loading through ContentService.RestoreLoading.
    /// </summary>
    private static void ShowLoadingFail() => Message.Show("LoadingFail", "TryAgain", _ => ContentService.RestoreLoading());

    /// <summary>
    /// 3. Запуск приложения
    /// </summary>
    protected override void LaunchApp() => ScreensManager.Show<StartScreen>();
  }
}
