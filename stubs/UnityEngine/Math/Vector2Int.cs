// Stand-in for UnityEngine.Vector2Int (Unity is not available outside the engine).
using System;
using System.Globalization;

namespace UnityEngine {
  [Serializable]
  public struct Vector2Int {
    private int m_X;
    private int m_Y;

    public Vector2Int(int x, int y) {
      m_X = x;
      m_Y = y;
    }

    public int x {
      get => m_X;
      set => m_X = value;
    }

    public int y {
      get => m_Y;
      set => m_Y = value;
    }

    public static Vector2Int zero => new Vector2Int(0, 0);

    public override string ToString() {
      return string.Format("({0}, {1})", m_X.ToString(CultureInfo.InvariantCulture),
        m_Y.ToString(CultureInfo.InvariantCulture));
    }
  }
}
