// Stand-in for UnityEngine.Time: game time that the frame loop advances by a fixed step.
namespace UnityEngine {
  public static class Time {
    public static float time { get; private set; }
    public static float deltaTime { get; private set; }
    public static float realtimeSinceStartup => time;
    public static int frameCount { get; private set; }

    internal static void Advance(float step) {
      frameCount++;
      deltaTime = step;
      time += step;
    }

    internal static void Reset() {
      time = deltaTime = 0f;
      frameCount = 0;
    }
  }
}
