// Stand-in for UnityEngine.Vector3Int (Unity is not available outside the engine).
using System;
using System.Globalization;

namespace UnityEngine {
  [Serializable]
  public struct Vector3Int {
    private int m_X;
    private int m_Y;
    private int m_Z;

    public Vector3Int(int x, int y, int z) {
      m_X = x;
      m_Y = y;
      m_Z = z;
    }

    public int x {
      get => m_X;
      set => m_X = value;
    }

    public int y {
      get => m_Y;
      set => m_Y = value;
    }

    public int z {
      get => m_Z;
      set => m_Z = value;
    }

    public static Vector3Int one => new Vector3Int(1, 1, 1);

    public override string ToString() {
      return string.Format("({0}, {1}, {2})", m_X.ToString(CultureInfo.InvariantCulture),
        m_Y.ToString(CultureInfo.InvariantCulture), m_Z.ToString(CultureInfo.InvariantCulture));
    }
  }
}
