// Stand-in for UnityEngine.Vector4 (Unity is not available outside the engine).
using System;
using System.Globalization;

namespace UnityEngine {
  [Serializable]
  public struct Vector4 {
    public float x;
    public float y;
    public float z;
    public float w;

    public Vector4(float x, float y, float z) {
      this.x = x;
      this.y = y;
      this.z = z;
      w = 0f;
    }

    public static implicit operator Vector4(Vector2 v) => new Vector4(v.x, v.y, 0f);

    public override string ToString() {
      return string.Format("({0}, {1}, {2}, {3})", x.ToString("F2", CultureInfo.InvariantCulture),
        y.ToString("F2", CultureInfo.InvariantCulture), z.ToString("F2", CultureInfo.InvariantCulture),
        w.ToString("F2", CultureInfo.InvariantCulture));
    }
  }
}
