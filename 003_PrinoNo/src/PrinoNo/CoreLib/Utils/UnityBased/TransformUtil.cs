/*
 * Hierarchy queries on transforms: a slash-separated path from the root, child lists in
 * depth-first order, and nearest-transform search by squared distance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PrinoNo.CoreLib.Utils.UnityBased {
  public static class TransformUtil {
    public static string GetHierarchyPath(Transform transform) {
      return transform.parent == null ? transform.name : GetHierarchyPath(transform.parent) + "/" + transform.name;
    }

    public static List<Transform> GetChildren(Transform parent, bool includeInactive = true,
      bool recursive = false) {
      var result = new List<Transform>();
      for (var i = 0; i < parent.childCount; i++) {
        var child = parent.GetChild(i);
        // Skipping an inactive child also skips its whole subtree, even active descendants.
        if (!includeInactive && !child.gameObject.activeSelf) continue;
        result.Add(child);

        if (recursive) {
          // Each child's descendants follow it directly, giving depth-first pre-order.
          result.AddRange(GetChildren(child, includeInactive, true));
        }
      }

      return result;
    }

    public static Transform GetNearest(IList<Transform> transforms, Transform target) {
      // An empty list makes GetNearestIndex return 0, so this indexer throws; GetNearestDistance
      // returns 0 for that case instead.
      return transforms[GetNearestIndex(transforms, target)];
    }

    public static float GetNearestDistance(IList<Transform> transforms, Transform target) {
      if (transforms.Count == 0) return 0;
      var nearestIndex = GetNearestIndex(transforms, target);
      return Vector3.Distance(transforms[nearestIndex].position, target.position);
    }

    public static int GetNearestIndex(IList<Transform> transforms, Transform target) {
      return GetNearestIndex(transforms, target.position);
    }

    public static int GetNearestIndex(IList<Transform> transforms, Vector3 position) {
      var nearestIndex = 0;
      var minDistance = float.MaxValue;
      for (var i = 0; i < transforms.Count; i++) {
        // Squared magnitude keeps the order of distances without a square root; ties keep the
        // earlier index.
        var distance = (transforms[i].position - position).sqrMagnitude;
        if (distance >= minDistance) continue;
        
        minDistance = distance;
        nearestIndex = i;
      }

      return nearestIndex;
    }
  }
}
