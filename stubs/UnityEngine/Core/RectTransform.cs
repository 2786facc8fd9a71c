// Stand-in for UnityEngine.RectTransform: the transform of UI objects with its size and its corners in the world
// (nothing is laid out).
namespace UnityEngine {
  public class RectTransform : Transform {
    public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
    public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
    public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);

    // Bottom left, top left, top right, bottom right.
    public void GetWorldCorners(Vector3[] fourCornersArray) {
      Rect r = rect;
      fourCornersArray[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0f));
      fourCornersArray[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0f));
      fourCornersArray[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0f));
      fourCornersArray[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0f));
    }
  }
}
