// The host's side of the Addressables stand-in: how a key becomes an asset or a scene.
using System;
using System.Linq;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn {
  public static class Assets {
    // The game time that a load takes, as a download of the asset would.
    public static float LoadTime = 1f;

    // Loads the asset of a key; the host sets it. Throws for a key it does not know.
    public static Func<string, Type, object> Loader = (key, type) => throw new InvalidOperationException($"No asset for the key '{key}'.");

    // Builds the scene of a key (its root objects); the host sets it. Throws for a key it can't build.
    public static Action<string> SceneBuilder = key => throw new InvalidOperationException($"The scene '{key}' can't be built.");

    internal static object Load(object key, Type type) => Loader(key?.ToString(), type);

    internal static SceneInstance LoadScene(object key, LoadSceneMode mode) {
      GameObject[] previous = Engine.Roots.ToArray();
      SceneBuilder(key?.ToString());
      GameObject[] built = Engine.Roots.Except(previous).ToArray();
      if (mode == LoadSceneMode.Single) {
        foreach (GameObject root in previous.Where(go => !go.DontDestroy)) Engine.DestroyNow(root);
      }
      return new SceneInstance { Scene = new Scene { name = key?.ToString(), Roots = built } };
    }
  }
}
