// Stand-in for UnityEngine.Shader: names and property ids (nothing is rendered).
using System.Collections.Generic;

namespace UnityEngine {
  public sealed class Shader : Object {
    private static readonly Dictionary<string, int> Ids = new Dictionary<string, int>();

    public static int PropertyToID(string name) {
      if (!Ids.TryGetValue(name, out int id)) {
        Ids[name] = id = Ids.Count + 1;
      }
      return id;
    }
  }
}
