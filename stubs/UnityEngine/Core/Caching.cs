// Stand-in for UnityEngine.Caching and Resources: the host keeps no downloaded bundles and no unused assets.
namespace UnityEngine {
  public static class Caching {
    public static bool ClearCache() => true;
  }

  public static class Resources {
    public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
  }
}
