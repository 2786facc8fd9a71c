// Stand-in for UnityEngine.UIVertex: one vertex of a UI mesh.
namespace UnityEngine {
  public struct UIVertex {
    public Vector3 position;
    public Vector3 normal;
    public Color32 color;
    public Vector4 uv0;
  }
}
