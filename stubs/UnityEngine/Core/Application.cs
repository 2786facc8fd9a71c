// Stand-in for UnityEngine.Application: the host's platform; Quit ends the host's frame loop.
using System;
using UnityEngine.StandIn;

namespace UnityEngine {
  public enum RuntimePlatform {
    OSXEditor = 0,
    OSXPlayer = 1,
    WindowsPlayer = 2,
    WindowsEditor = 7,
    IPhonePlayer = 8,
    Android = 11,
  }

  public static class Application {
    // The desktop build that the host plays.
    public static RuntimePlatform platform => RuntimePlatform.WindowsPlayer;
    public static bool isEditor => false;
    public static int targetFrameRate { get; set; } = -1;

    public static void Quit() => Engine.QuitRequested = true;

    public static void OpenURL(string url) {
      Debug.Log("Open URL: " + url);
      if (Uri.TryCreate(url, UriKind.Absolute, out Uri uri) && Web.Pages.TryGetValue(uri.Host, out Action<Uri> page)) page(uri);
    }
  }
}
