// Stand-in for UnityEngine.HumanBodyBones: the humanoid bones that the code names.
namespace UnityEngine {
  public enum HumanBodyBones {
    RightHand
  }
}
