// Stand-in for UnityEngine's physics types that the code reads: a raycast hit and layer masks (nothing collides).
namespace UnityEngine {
  public class Collider : Component { }

  public struct RaycastHit {
    public Collider collider { get; set; }
    public Vector3 point { get; set; }
  }

  public struct LayerMask {
    private int _mask;

    public static implicit operator int(LayerMask mask) => mask._mask;

    public static implicit operator LayerMask(int intVal) => new LayerMask { _mask = intVal };
  }
}
