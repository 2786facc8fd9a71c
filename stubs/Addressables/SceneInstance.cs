// Stand-in for UnityEngine.ResourceManagement.ResourceProviders.SceneInstance: the scene that a key built.
namespace UnityEngine.ResourceManagement.ResourceProviders {
  public struct SceneInstance {
    internal string Key;
  }
}
