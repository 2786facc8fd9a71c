// Stand-in for UnityEngine.RectTransform: the transform of UI objects with its size (nothing is laid out).
namespace UnityEngine {
  public class RectTransform : Transform {
    public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
    public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
    public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
  }
}
