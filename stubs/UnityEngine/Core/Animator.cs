// Stand-in for UnityEngine.Animator: a component that can be enabled and rebound (nothing is animated).
namespace UnityEngine {
  public class Animator : Behaviour {
    public void Rebind() { }
  }
}
