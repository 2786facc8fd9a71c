/*
 * Rounds floats to decimals or multiples, and normalizes Euler angles and clamps them to arcs that
 * may wrap past 360.
 */
using System;
using UnityEngine;

namespace PrinoNo.CoreLib.Utils.UnityBased {
  public static class MathUtil {
    public static float Round(float value, int numAfterDecimalPoint) {
      // Round(1.2345f, 2): divider 100, RoundToInt(123.45) is 123, result 1.23.
      int divider = (int) Math.Pow(10, numAfterDecimalPoint);
      return (float) Mathf.RoundToInt(value * divider) / divider;
    }

    public static float RoundDown(float value, float divider) {
      return divider * Mathf.Floor(value / divider);
    }

    public static float RoundUp(float value, float divider) {
      return divider * Mathf.Ceil(value / divider);
    }

    public static float ClampEulerAngle0360(float angle) {
      // -30 gives -30 + 360 = 330; exactly -360 gives 360, not 0.
      return angle % 360 + (angle < 0 ? 360 : 0);
    }

    public static float ClampEulerAngle180(float angle) {
      var result = ClampEulerAngle0360(angle);
      return result > 180 ? result - 360 : result;
    }

    public static float EulerAngleBetween(float lhs, float rhs) {
      lhs = ClampEulerAngle0360(lhs);
      rhs = ClampEulerAngle0360(rhs);

      var diff = Mathf.Abs(lhs - rhs);
      return diff > 180 ? 360 - diff : diff;
    }

    public static float ClampEulerAngle(float angle, float min, float max) {
      angle = ClampEulerAngle0360(angle);
      min = ClampEulerAngle0360(min);
      max = ClampEulerAngle0360(max);

      // When min exceeds max the arc wraps through 0: min 300, max 60 accepts 350 and 10.
      if (min <= max ? (angle >= min && angle <= max) : (angle >= min || angle <= max)) return angle;

      var diffMin = EulerAngleBetween(angle, min);
      var diffMax = EulerAngleBetween(angle, max);
      // Outside the arc the nearer bound wins; angle 180 with bounds 300 and 60 is 120 from each,
      // and the tie picks max.
      return diffMin < diffMax ? min : max;
    }
  }
}
