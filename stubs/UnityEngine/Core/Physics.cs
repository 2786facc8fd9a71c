// Stand-in for UnityEngine's physics: colliders, raycast hits, layer masks, gravity and the raycasts that the code
// makes.
namespace UnityEngine {
  public class Collider : Component { }

  public struct RaycastHit {
    public Collider collider { get; set; }
    public Vector3 point { get; set; }
    public Vector3 normal { get; set; }
  }

  public struct LayerMask {
    private int _mask;

    public static implicit operator int(LayerMask mask) => mask._mask;

    public static implicit operator LayerMask(int intVal) => new LayerMask { _mask = intVal };
  }

  public static class Physics {
    public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) {
      // FILL: the nearest hit along the ray, within maxDistance, on the colliders of the active objects whose layer is
      // in layerMask (the scene's colliders: their shapes and sizes)
      hitInfo = default;
      return false;
    }

    public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance, int layerMask) {
      // FILL: the hits along the ray (as Raycast finds them), nearest first, written into results; their count
      return 0;
    }
  }
}
