// Stand-in for UnityEngine.ResourceManagement.ResourceProviders.SceneInstance: the scene that a key built.
using UnityEngine.SceneManagement;

namespace UnityEngine.ResourceManagement.ResourceProviders {
  public struct SceneInstance {
    public Scene Scene { get; internal set; }
  }
}
