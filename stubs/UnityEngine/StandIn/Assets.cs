// The host's side of the Addressables stand-in: how a key becomes an asset or a scene.
using System;
using System.Linq;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn {
  public static class Assets {
    // Loads the asset of a key; the host sets it. Throws for a key it does not know.
    public static Func<string, Type, object> Loader = (key, type) => throw new InvalidOperationException($"No asset for the key '{key}'.");

    // Builds the scene of a key (its root objects); the host sets it. Throws for a key it can't build.
    public static Action<string> SceneBuilder = key => throw new InvalidOperationException($"The scene '{key}' can't be built.");

    internal static object Load(object key, Type type) => Loader(key?.ToString(), type);

    internal static SceneInstance LoadScene(object key, LoadSceneMode mode) {
      GameObject[] previous = mode == LoadSceneMode.Single ? Engine.Roots.Where(go => !go.DontDestroy).ToArray() : new GameObject[0];
      SceneBuilder(key?.ToString());
      foreach (GameObject root in previous) Engine.DestroyNow(root);
      return new SceneInstance { Key = key?.ToString() };
    }
  }
}
