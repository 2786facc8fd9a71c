// Stand-in for UnityEngine.RuntimeAnimatorController: the controller asset an Animator runs (art: a blank object).
namespace UnityEngine {
  public class RuntimeAnimatorController : Object { }
}
