// Stand-in for UnityEngine.Screen: the host's window size.
namespace UnityEngine {
  public static class Screen {
    public static int width => 1920;
    public static int height => 1080;
  }
}
