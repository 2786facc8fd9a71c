// Stand-in for UnityEngine.Rect (Unity is not available outside the engine).
using System;

namespace UnityEngine {
  [Serializable]
  public struct Rect {
    private float m_XMin;
    private float m_YMin;
    private float m_Width;
    private float m_Height;

    public Rect(float x, float y, float width, float height) {
      m_XMin = x;
      m_YMin = y;
      m_Width = width;
      m_Height = height;
    }

    public float xMin => m_XMin;
    public float yMin => m_YMin;
    public float xMax => m_XMin + m_Width;
    public float yMax => m_YMin + m_Height;
    public float width => m_Width;
    public float height => m_Height;

    public Vector2 center {
      get => new Vector2(m_XMin + m_Width / 2f, m_YMin + m_Height / 2f);
      set {
        m_XMin = value.x - m_Width / 2f;
        m_YMin = value.y - m_Height / 2f;
      }
    }

    public static Vector2 NormalizedToPoint(Rect rectangle, Vector2 normalizedRectCoordinates) {
      return new Vector2(
        Mathf.Lerp(rectangle.xMin, rectangle.xMax, normalizedRectCoordinates.x),
        Mathf.Lerp(rectangle.yMin, rectangle.yMax, normalizedRectCoordinates.y));
    }

    public static Vector2 PointToNormalized(Rect rectangle, Vector2 point) {
      return new Vector2(
        Mathf.InverseLerp(rectangle.xMin, rectangle.xMax, point.x),
        Mathf.InverseLerp(rectangle.yMin, rectangle.yMax, point.y));
    }
  }
}
