// Stand-in for UnityEngine.Vector3 (Unity is not available outside the engine).
using System;
using System.Globalization;

namespace UnityEngine {
  [Serializable]
  public struct Vector3 : IEquatable<Vector3> {
    public float x;
    public float y;
    public float z;

    public Vector3(float x, float y, float z) {
      this.x = x;
      this.y = y;
      this.z = z;
    }

    public Vector3(float x, float y) {
      this.x = x;
      this.y = y;
      z = 0f;
    }

    public static Vector3 zero => new Vector3(0f, 0f, 0f);
    public static Vector3 one => new Vector3(1f, 1f, 1f);
    public static Vector3 up => new Vector3(0f, 1f, 0f);
    public static Vector3 right => new Vector3(1f, 0f, 0f);
    public static Vector3 forward => new Vector3(0f, 0f, 1f);
    public static Vector3 back => new Vector3(0f, 0f, -1f);

    public float sqrMagnitude => x * x + y * y + z * z;
    public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

    public Vector3 normalized {
      get {
        float mag = magnitude;
        return mag > 1E-05f ? new Vector3(x / mag, y / mag, z / mag) : zero;
      }
    }

    public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

    public static float Angle(Vector3 from, Vector3 to) {
      float denominator = (float)Math.Sqrt(from.sqrMagnitude * to.sqrMagnitude);
      if (denominator < 1E-15f) return 0f;
      float dot = Mathf.Clamp((from.x * to.x + from.y * to.y + from.z * to.z) / denominator, -1f, 1f);
      return (float)Math.Acos(dot) / Mathf.Deg2Rad;
    }

    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
      Vector3 toVector = target - current;
      float sqDist = toVector.sqrMagnitude;
      if (sqDist == 0f || (maxDistanceDelta >= 0f && sqDist <= maxDistanceDelta * maxDistanceDelta)) return target;
      float dist = (float)Math.Sqrt(sqDist);
      return new Vector3(current.x + toVector.x / dist * maxDistanceDelta, current.y + toVector.y / dist * maxDistanceDelta,
        current.z + toVector.z / dist * maxDistanceDelta);
    }

    public static void OrthoNormalize(ref Vector3 normal, ref Vector3 tangent, ref Vector3 binormal) {
      const float epsilon = 1E-05f;
      float mag = normal.magnitude;
      normal = mag > epsilon ? new Vector3(normal.x / mag, normal.y / mag, normal.z / mag) : new Vector3(1f, 0f, 0f);

      tangent -= (normal.x * tangent.x + normal.y * tangent.y + normal.z * tangent.z) * normal;
      mag = tangent.magnitude;
      if (mag < epsilon) {
        if (Math.Abs(normal.z) > 0.70710678f) {
          float k = 1f / (float)Math.Sqrt(normal.y * normal.y + normal.z * normal.z);
          tangent = new Vector3(0f, -normal.z * k, normal.y * k);
        } else {
          float k = 1f / (float)Math.Sqrt(normal.x * normal.x + normal.y * normal.y);
          tangent = new Vector3(-normal.y * k, normal.x * k, 0f);
        }
      } else {
        tangent = new Vector3(tangent.x / mag, tangent.y / mag, tangent.z / mag);
      }

      float dot0 = normal.x * binormal.x + normal.y * binormal.y + normal.z * binormal.z;
      float dot1 = tangent.x * binormal.x + tangent.y * binormal.y + tangent.z * binormal.z;
      binormal -= dot0 * normal + dot1 * tangent;
      mag = binormal.magnitude;
      binormal = mag < epsilon
        ? new Vector3(normal.y * tangent.z - normal.z * tangent.y, normal.z * tangent.x - normal.x * tangent.z,
          normal.x * tangent.y - normal.y * tangent.x)
        : new Vector3(binormal.x / mag, binormal.y / mag, binormal.z / mag);
    }

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator *(float d, Vector3 a) => new Vector3(a.x * d, a.y * d, a.z * d);

    public static bool operator ==(Vector3 lhs, Vector3 rhs) {
      float dx = lhs.x - rhs.x;
      float dy = lhs.y - rhs.y;
      float dz = lhs.z - rhs.z;
      return dx * dx + dy * dy + dz * dz < 9.99999944E-11f;
    }

    public static bool operator !=(Vector3 lhs, Vector3 rhs) => !(lhs == rhs);

    public bool Equals(Vector3 other) => x == other.x && y == other.y && z == other.z;
    public override bool Equals(object other) => other is Vector3 v && Equals(v);
    public override int GetHashCode() => x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2);

    public override string ToString() {
      return string.Format("({0}, {1}, {2})", x.ToString("F2", CultureInfo.InvariantCulture),
        y.ToString("F2", CultureInfo.InvariantCulture), z.ToString("F2", CultureInfo.InvariantCulture));
    }
  }
}
