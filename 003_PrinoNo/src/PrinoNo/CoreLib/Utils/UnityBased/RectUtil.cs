/*
 * Scales a size uniformly so it covers the area (larger axis ratio) or fits inside it (smaller
 * ratio).
 */
using UnityEngine;

namespace PrinoNo.CoreLib.Utils.UnityBased {
  public static class RectUtil {
    public static Vector2 ScaleToFill(Vector2 size, Vector2 area) {
      var scale = GetScaleFor(size, area);
      return size * Mathf.Max(scale.x, scale.y);
    }

    public static Vector2 ScaleToFit(Vector2 size, Vector2 area) {
      var scale = GetScaleFor(size, area);
      return size * Mathf.Min(scale.x, scale.y);
    }

    private static Vector2 GetScaleFor(Vector2 size, Vector2 area) {
      // Size 100x50 into 200x200 gives ratios 2 and 4: fill yields 400x200, fit 200x100.
      var scaleX = area.x / size.x;
      var scaleY = area.y / size.y;
      return new Vector2(scaleX, scaleY);
    }
  }
}
