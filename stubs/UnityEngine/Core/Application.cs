// Stand-in for UnityEngine.Application: the host's platform; Quit ends the host's frame loop.
using UnityEngine.StandIn;

namespace UnityEngine {
  public enum RuntimePlatform {
    OSXEditor = 0,
    OSXPlayer = 1,
    WindowsPlayer = 2,
    WindowsEditor = 7,
    IPhonePlayer = 8,
    Android = 11,
    LinuxPlayer = 13,
  }

  public static class Application {
    public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
    public static bool isEditor => false;
    public static int targetFrameRate { get; set; } = -1;

    public static void Quit() => Engine.QuitRequested = true;

    public static void OpenURL(string url) => Debug.Log("Open URL: " + url);
  }
}
