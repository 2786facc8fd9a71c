/*
 * Tests raycast hits against an object's hierarchy and layers against a LayerMask, and exposes a
 * shared 100-element RaycastHit array.
 */
using UnityEngine;

namespace PrinoNo.CoreLib.Utils.UnityBased {
  public static class PhysicsUtil {
    public static readonly RaycastHit[] Results = new RaycastHit[100];

    public static bool IsHitBoundTo(RaycastHit hit, GameObject gameObject) {
      // IsChildOf is also true when the collider sits on gameObject itself.
      return hit.collider.gameObject.transform.IsChildOf(gameObject.transform);
    }

    public static bool IsHitsBoundTo(RaycastHit[] hits, int numHits, GameObject gameObject) {
      for (var i = 0; i < numHits; i++) {
        if (IsHitBoundTo(hits[i], gameObject)) return true;
      }

      return false;
    }

    public static bool Contains(LayerMask layerMask, int layer) {
      return ((int) layerMask & (int) GetLayerMask(layer)) != 0;
    }

    public static LayerMask GetLayerMask(int layer) => 1 << layer;
  }
}
