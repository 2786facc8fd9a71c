/*
 * Builds an orthonormal basis around a normal and turns an angle into a 2D direction.
 */
using UnityEngine;

namespace PrinoNo.CoreLib.Utils.UnityBased {
  public static class VectorUtil {
    public static void GetOrthogonalBasis(ref Vector3 normal, out Vector3 tangent, out Vector3 binormal) {
      tangent = Vector3.zero;
      binormal = Vector3.zero;
      Vector3.OrthoNormalize(ref normal, ref tangent, ref binormal);
    }

    /// <summary>
    /// Measured from +y toward +x: 0 radians gives (0,1).
    /// </summary>
    public static Vector2 GetDirection(float radians) => new(Mathf.Sin(radians), Mathf.Cos(radians));
  }
}
