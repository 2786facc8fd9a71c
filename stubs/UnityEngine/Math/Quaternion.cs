// Stand-in for UnityEngine.Quaternion (Unity is not available outside the engine).
using System;
using System.Globalization;

namespace UnityEngine {
  [Serializable]
  public struct Quaternion : IEquatable<Quaternion> {
    public float x;
    public float y;
    public float z;
    public float w;

    public Quaternion(float x, float y, float z, float w) {
      this.x = x;
      this.y = y;
      this.z = z;
      this.w = w;
    }

    public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

    public Vector3 eulerAngles {
      get {
        float m12 = 2f * (y * z - w * x);
        float ex;
        float ey;
        float ez;
        if (m12 < 0.999f) {
          if (m12 > -0.999f) {
            ex = (float)Math.Asin(-m12);
            ey = (float)Math.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y));
            ez = (float)Math.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z));
          } else {
            ex = (float)Math.PI * 0.5f;
            ey = (float)Math.Atan2(2f * (x * y - w * z), 1f - 2f * (y * y + z * z));
            ez = 0f;
          }
        } else {
          ex = -(float)Math.PI * 0.5f;
          ey = (float)Math.Atan2(-2f * (x * y - w * z), 1f - 2f * (y * y + z * z));
          ez = 0f;
        }
        const float negativeFlip = -0.0001f;
        const float positiveFlip = (float)Math.PI * 2f - 0.0001f;
        const float fullTurn = (float)Math.PI * 2f;
        if (ex < negativeFlip) ex += fullTurn; else if (ex > positiveFlip) ex -= fullTurn;
        if (ey < negativeFlip) ey += fullTurn; else if (ey > positiveFlip) ey -= fullTurn;
        if (ez < negativeFlip) ez += fullTurn; else if (ez > positiveFlip) ez -= fullTurn;
        return new Vector3(ex / Mathf.Deg2Rad, ey / Mathf.Deg2Rad, ez / Mathf.Deg2Rad);
      }
    }

    public static Quaternion Euler(float x, float y, float z) {
      double hx = x * Mathf.Deg2Rad * 0.5f;
      double hy = y * Mathf.Deg2Rad * 0.5f;
      double hz = z * Mathf.Deg2Rad * 0.5f;
      float cx = (float)Math.Cos(hx);
      float sx = (float)Math.Sin(hx);
      float cy = (float)Math.Cos(hy);
      float sy = (float)Math.Sin(hy);
      float cz = (float)Math.Cos(hz);
      float sz = (float)Math.Sin(hz);
      return new Quaternion(
        cy * sx * cz + sy * cx * sz,
        sy * cx * cz - cy * sx * sz,
        cy * cx * sz - sy * sx * cz,
        cy * cx * cz + sy * sx * sz);
    }

    public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

    public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);

    public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) {
      const float epsilon = 1E-05f;
      float mag = forward.magnitude;
      // A zero or near-zero forward gives identity here with no message, whereas Unity also logs
      // that the viewing vector is zero.
      if (mag < epsilon) return identity;
      Vector3 f = new Vector3(forward.x / mag, forward.y / mag, forward.z / mag);

      Vector3 r = new Vector3(upwards.y * f.z - upwards.z * f.y, upwards.z * f.x - upwards.x * f.z,
        upwards.x * f.y - upwards.y * f.x);
      float rMag = r.magnitude;
      if (rMag < epsilon) {
        if (f.z < -1f + epsilon) return new Quaternion(1f, 0f, 0f, 0f);
        Quaternion fromZ = new Quaternion(-f.y, f.x, 0f, 1f + f.z);
        float n = (float)Math.Sqrt(fromZ.x * fromZ.x + fromZ.y * fromZ.y + fromZ.w * fromZ.w);
        return new Quaternion(fromZ.x / n, fromZ.y / n, 0f, fromZ.w / n);
      }
      r = new Vector3(r.x / rMag, r.y / rMag, r.z / rMag);
      Vector3 u = new Vector3(f.y * r.z - f.z * r.y, f.z * r.x - f.x * r.z, f.x * r.y - f.y * r.x);

      float[,] m = {
        { r.x, u.x, f.x },
        { r.y, u.y, f.y },
        { r.z, u.z, f.z }
      };
      float[] q = new float[3];
      float qw;
      float trace = m[0, 0] + m[1, 1] + m[2, 2];
      if (trace > 0f) {
        float root = (float)Math.Sqrt(trace + 1f);
        qw = 0.5f * root;
        root = 0.5f / root;
        q[0] = (m[2, 1] - m[1, 2]) * root;
        q[1] = (m[0, 2] - m[2, 0]) * root;
        q[2] = (m[1, 0] - m[0, 1]) * root;
      } else {
        int i = 0;
        if (m[1, 1] > m[0, 0]) i = 1;
        if (m[2, 2] > m[i, i]) i = 2;
        int j = (i + 1) % 3;
        int k = (j + 1) % 3;
        float root = (float)Math.Sqrt(m[i, i] - m[j, j] - m[k, k] + 1f);
        q[i] = 0.5f * root;
        root = 0.5f / root;
        qw = (m[k, j] - m[j, k]) * root;
        q[j] = (m[j, i] + m[i, j]) * root;
        q[k] = (m[k, i] + m[i, k]) * root;
      }
      float norm = (float)Math.Sqrt(q[0] * q[0] + q[1] * q[1] + q[2] * q[2] + qw * qw);
      return new Quaternion(q[0] / norm, q[1] / norm, q[2] / norm, qw / norm);
    }

    public static Quaternion Inverse(Quaternion rotation) => new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w);

    public static Quaternion operator *(Quaternion lhs, Quaternion rhs) {
      return new Quaternion(
        lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
        lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
        lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
        lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
    }

    public static Vector3 operator *(Quaternion rotation, Vector3 point) {
      float x2 = rotation.x * 2f;
      float y2 = rotation.y * 2f;
      float z2 = rotation.z * 2f;
      float xx = rotation.x * x2;
      float yy = rotation.y * y2;
      float zz = rotation.z * z2;
      float xy = rotation.x * y2;
      float xz = rotation.x * z2;
      float yz = rotation.y * z2;
      float wx = rotation.w * x2;
      float wy = rotation.w * y2;
      float wz = rotation.w * z2;
      return new Vector3(
        (1f - (yy + zz)) * point.x + (xy - wz) * point.y + (xz + wy) * point.z,
        (xy + wz) * point.x + (1f - (xx + zz)) * point.y + (yz - wx) * point.z,
        (xz - wy) * point.x + (yz + wx) * point.y + (1f - (xx + yy)) * point.z);
    }

    public static bool operator ==(Quaternion lhs, Quaternion rhs) {
      return lhs.x * rhs.x + lhs.y * rhs.y + lhs.z * rhs.z + lhs.w * rhs.w > 0.999999f;
    }

    public static bool operator !=(Quaternion lhs, Quaternion rhs) => !(lhs == rhs);

    public bool Equals(Quaternion other) => x == other.x && y == other.y && z == other.z && w == other.w;
    public override bool Equals(object other) => other is Quaternion q && Equals(q);

    public override int GetHashCode() {
      return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
    }

    public override string ToString() {
      return string.Format("({0}, {1}, {2}, {3})", x.ToString("F5", CultureInfo.InvariantCulture),
        y.ToString("F5", CultureInfo.InvariantCulture), z.ToString("F5", CultureInfo.InvariantCulture),
        w.ToString("F5", CultureInfo.InvariantCulture));
    }
  }
}
