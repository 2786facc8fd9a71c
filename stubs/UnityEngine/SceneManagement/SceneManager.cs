// Stand-in for UnityEngine.SceneManagement's Scene and SceneManager: a scene is the root objects its key built.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement {
  public struct Scene {
    internal IReadOnlyList<GameObject> Roots;

    public string name { get; internal set; }
  }

  public static class SceneManager {
    private static Scene _active;

    public static bool SetActiveScene(Scene scene) {
      _active = scene;
      return true;
    }
  }
}
