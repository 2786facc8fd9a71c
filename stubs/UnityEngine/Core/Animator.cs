// Stand-in for UnityEngine.Animator: a component that can be enabled and rebound, holding the parameters that the
// code sets and reads (nothing is animated).
using System.Collections.Generic;

namespace UnityEngine {
  public class Animator : Behaviour {
    private readonly Dictionary<int, int> _integers = new Dictionary<int, int>();

    public static int StringToHash(string name) {
      unchecked {
        int hash = (int)2166136261;
        foreach (char c in name) hash = (hash ^ c) * 16777619;
        return hash;
      }
    }

    public void Rebind() { }

    public void SetInteger(int id, int value) => _integers[id] = value;

    public int GetInteger(int id) => _integers.TryGetValue(id, out int value) ? value : 0;
  }
}
