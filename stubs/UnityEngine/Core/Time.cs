// Stand-in for UnityEngine.Time: game time that the frame loop advances by a fixed step.
namespace UnityEngine {
  public static class Time {
    public static float time { get; private set; }
    public static float deltaTime { get; private set; }
    public static float unscaledTime { get; private set; }
    public static float unscaledDeltaTime { get; private set; }
    public static float realtimeSinceStartup => unscaledTime;
    public static float timeScale { get; set; } = 1f;
    public static int frameCount { get; private set; }

    internal static void Advance(float step) {
      frameCount++;
      unscaledDeltaTime = step;
      unscaledTime += step;
      deltaTime = step * timeScale;
      time += deltaTime;
    }

    internal static void Reset() {
      time = deltaTime = unscaledTime = unscaledDeltaTime = 0f;
      timeScale = 1f;
      frameCount = 0;
    }
  }
}
