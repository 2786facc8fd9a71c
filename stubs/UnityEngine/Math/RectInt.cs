// Stand-in for UnityEngine.RectInt (Unity is not available outside the engine).
using System;

namespace UnityEngine {
  [Serializable]
  public struct RectInt {
    private int m_XMin;
    private int m_YMin;
    private int m_Width;
    private int m_Height;

    public RectInt(Vector2Int position, Vector2Int size) {
      m_XMin = position.x;
      m_YMin = position.y;
      m_Width = size.x;
      m_Height = size.y;
    }

    public int x => m_XMin;
    public int y => m_YMin;
    public int width => m_Width;
    public int height => m_Height;
    public int xMin => Math.Min(m_XMin, m_XMin + m_Width);
    public int yMin => Math.Min(m_YMin, m_YMin + m_Height);
    public int xMax => Math.Max(m_XMin, m_XMin + m_Width);
    public int yMax => Math.Max(m_YMin, m_YMin + m_Height);
  }
}
