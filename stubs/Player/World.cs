// The data that a scene carries for its world (content/world.json, by scene key): for each component that the scene
// holds it on, that component's fields, set as the scene is built, before its app starts. A Transform field given as
// an object is a place of the world: an object under the scene's World root, with its name, position, rotation (Euler
// angles) and scale.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.StandIn;

namespace CyveVik.Player {
  public static class World {
    private static JObject _scenes = new JObject();

    public static void Read(string path) => _scenes = JObject.Parse(File.ReadAllText(path));

    public static void Hold(string key) {
      if (!(_scenes[key] is JObject components)) return;
      foreach (JProperty component in components.Properties()) {
        Type type = Scenes.ProjectTypes.FirstOrDefault(t => t.Name == component.Name && typeof(Component).IsAssignableFrom(t))
          ?? throw new InvalidDataException($"No component type '{component.Name}'.");
        var go = new GameObject(type.Name);
        go.SetActive(false);
        ContentAssets.Fill(go.AddComponent(type), (JObject)component.Value);
        go.SetActive(true);
      }
    }

    public static Transform Place(JObject place) {
      GameObject root = Engine.Roots.FirstOrDefault(r => r.name == "World") ?? new GameObject("World");
      var go = new GameObject((string)place["name"] ?? "Place");
      go.transform.SetParent(root.transform, false);
      go.transform.localPosition = place["position"]?.ToObject<Vector3>() ?? Vector3.zero;
      go.transform.localEulerAngles = place["rotation"]?.ToObject<Vector3>() ?? Vector3.zero;
      go.transform.localScale = place["scale"]?.ToObject<Vector3>() ?? Vector3.one;
      return go.transform;
    }
  }
}
