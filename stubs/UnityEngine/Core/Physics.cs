// Stand-in for UnityEngine's physics: colliders (boxes, in their object's space), raycast hits (point and normal), layer
// masks, gravity and the raycasts that the code makes, against the colliders of the shown objects.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine {
  public class Collider : Component {
    // Where the ray first meets the shape, as a distance along it; null when it does not.
    internal virtual float? Intersect(Ray ray) => null;

    // The outward normal of the shape's surface at a point of it.
    internal virtual Vector3 Normal(Vector3 point) => Vector3.zero;
  }

  // A box of its size about its center, both in its object's space (scaled, turned and moved with the object).
  public class BoxCollider : Collider {
    public Vector3 center;
    public Vector3 size = Vector3.one;

    internal override float? Intersect(Ray ray) {
      Vector3 origin = transform.InverseTransformPoint(ray.origin) - center;
      Vector3 along = transform.InverseTransformPoint(ray.origin + ray.direction) - center - origin;
      float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
      for (var axis = 0; axis < 3; axis++) {
        float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
        float d = axis == 0 ? along.x : axis == 1 ? along.y : along.z;
        float half = (axis == 0 ? size.x : axis == 1 ? size.y : size.z) / 2f;
        if (System.Math.Abs(d) < 1e-9f) {
          if (o < -half || o > half) return null;
          continue;
        }
        float t1 = (-half - o) / d, t2 = (half - o) / d;
        enter = System.Math.Max(enter, System.Math.Min(t1, t2));
        exit = System.Math.Min(exit, System.Math.Max(t1, t2));
      }
      // A box that holds the ray's origin is hit at distance 0 here, whereas Unity's raycasts do
      // not report colliders they start inside.
      if (enter > exit || exit < 0f) return null;
      // The ray's unit step in the object's space is one world unit: the distance along the ray is the same.
      return System.Math.Max(enter, 0f);
    }

    // The normal of the face that the point lies on: the axis along which it is farthest out, for the box's size.
    internal override Vector3 Normal(Vector3 point) {
      Vector3 local = transform.InverseTransformPoint(point) - center;
      var ratios = new[] { local.x / size.x, local.y / size.y, local.z / size.z };
      int axis = System.Array.IndexOf(ratios, ratios.OrderBy(r => System.Math.Abs(r)).Last());
      var normal = new Vector3(axis == 0 ? 1f : 0f, axis == 1 ? 1f : 0f, axis == 2 ? 1f : 0f) * System.Math.Sign(ratios[axis]);
      return transform.rotation * normal;
    }
  }

  public struct RaycastHit {
    public Collider collider { get; set; }
    public Vector3 point { get; set; }
    public Vector3 normal { get; set; }
    public float distance { get; set; }
  }

  public struct LayerMask {
    private int _mask;

    public static implicit operator int(LayerMask mask) => mask._mask;

    public static implicit operator LayerMask(int intVal) => new LayerMask { _mask = intVal };
  }

  public static class Physics {
    public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) {
      hitInfo = Hits(new Ray(origin, direction), maxDistance, layerMask).FirstOrDefault();
      return hitInfo.collider != null;
    }

    /// <summary>
    /// Hits fill the array nearest first in this stub, while Unity leaves their order undefined.
    /// </summary>
    public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance, int layerMask) {
      var count = 0;
      foreach (RaycastHit hit in Hits(ray, maxDistance, layerMask).Take(results.Length)) results[count++] = hit;
      return count;
    }

    // The hits on the colliders of the shown objects whose layer is in the mask, nearest first.
    private static IEnumerable<RaycastHit> Hits(Ray ray, float maxDistance, int layerMask) =>
      Engine.Objects.ToArray()
        .Where(go => go && go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0)
        .SelectMany(go => go.Components.OfType<Collider>())
        .Select(collider => (collider, distance: collider.Intersect(ray)))
        .Where(h => h.distance.HasValue && h.distance.Value <= maxDistance)
        .OrderBy(h => h.distance.Value)
        .Select(h => new RaycastHit { collider = h.collider, point = ray.GetPoint(h.distance.Value), distance = h.distance.Value, normal = h.collider.Normal(ray.GetPoint(h.distance.Value)) });
  }
}
