// Stand-in for UnityEngine.Animator: a component that can be enabled and rebound, holding the parameters that the
// code sets and reads, and its controller (nothing is animated); a humanoid bone is the child transform named after it.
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

    public RuntimeAnimatorController runtimeAnimatorController { get; set; }

    public void Rebind() { }

    public Transform GetBoneTransform(HumanBodyBones humanBoneId) => FindBone(transform, humanBoneId.ToString());

    public void SetInteger(int id, int value) => _integers[id] = value;

    public int GetInteger(int id) => _integers.TryGetValue(id, out int value) ? value : 0;

    private static Transform FindBone(Transform parent, string boneName) {
      for (int i = 0; i < parent.childCount; i++) {
        Transform child = parent.GetChild(i);
        if (child.name.EndsWith(boneName)) return child;
        Transform found = FindBone(child, boneName);
        if (found != null) return found;
      }
      return null;
    }
  }
}
