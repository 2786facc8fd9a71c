// Stand-in for UnityEngine.Mathf (Unity is not available outside the engine).
using System;

namespace UnityEngine {
  public static class Mathf {
    public const float Deg2Rad = (float)Math.PI * 2f / 360f;

    public static float Sin(float f) => (float)Math.Sin(f);
    public static float Cos(float f) => (float)Math.Cos(f);
    public static float Abs(float f) => Math.Abs(f);
    public static float Floor(float f) => (float)Math.Floor(f);
    public static float Ceil(float f) => (float)Math.Ceiling(f);
    public static int RoundToInt(float f) => (int)Math.Round(f);

    public static float Min(float a, float b) => a < b ? a : b;
    public static int Min(int a, int b) => a < b ? a : b;
    public static float Max(float a, float b) => a > b ? a : b;
    public static int Max(int a, int b) => a > b ? a : b;

    public static float Clamp(float value, float min, float max) {
      if (value < min) return min;
      if (value > max) return max;
      return value;
    }

    public static int Clamp(int value, int min, int max) {
      if (value < min) return min;
      if (value > max) return max;
      return value;
    }

    public static float Clamp01(float value) {
      if (value < 0f) return 0f;
      if (value > 1f) return 1f;
      return value;
    }

    public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

    public static float InverseLerp(float a, float b, float value) => a != b ? Clamp01((value - a) / (b - a)) : 0f;

    public static float MoveTowards(float current, float target, float maxDelta) {
      if (Math.Abs(target - current) <= maxDelta) return target;
      return current + (target - current >= 0f ? 1f : -1f) * maxDelta;
    }

    public static float DeltaAngle(float current, float target) {
      float t = target - current;
      float delta = Clamp(t - (float)Math.Floor(t / 360f) * 360f, 0f, 360f);
      if (delta > 180f) delta -= 360f;
      return delta;
    }
  }
}
