// Stand-in for UnityEngine.Canvas: the root of a UI (nothing is drawn).
namespace UnityEngine {
  public class Canvas : Behaviour {
    public Camera worldCamera { get; set; }
  }
}
