// Stand-in for UnityEngine.Random (Unity is not available outside the engine).
namespace UnityEngine {
  public static class Random {
    private static readonly System.Random Generator = new System.Random();

    public static float value => (float)(Generator.Next() / (double)(int.MaxValue - 1));

    public static float Range(float minInclusive, float maxInclusive) {
      float t = value;
      return minInclusive * t + (1f - t) * maxInclusive;
    }

    public static int Range(int minInclusive, int maxExclusive) {
      if (minInclusive < maxExclusive) return Generator.Next(minInclusive, maxExclusive);
      if (minInclusive > maxExclusive) return (int)(minInclusive - Generator.NextInt64((long)minInclusive - maxExclusive));
      return minInclusive;
    }
  }
}
