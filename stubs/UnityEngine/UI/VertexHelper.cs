// Stand-in for UnityEngine.UI.VertexHelper: the vertices and triangles a Graphic emits.
using System.Collections.Generic;

namespace UnityEngine.UI {
  /// <summary>
  /// Unlike Unity's VertexHelper, this one cannot fill a mesh, and AddVert sets no tangent where
  /// Unity sets a default.
  /// </summary>
  public class VertexHelper {
    private readonly List<UIVertex> _vertices = new List<UIVertex>();
    private readonly List<int> _indices = new List<int>();

    public int currentVertCount => _vertices.Count;
    public int currentIndexCount => _indices.Count;

    public void Clear() {
      _vertices.Clear();
      _indices.Clear();
    }

    public void AddVert(Vector3 position, Color32 color, Vector4 uv0) =>
      _vertices.Add(new UIVertex { position = position, color = color, uv0 = uv0, normal = Vector3.back });

    public void AddVert(UIVertex v) => _vertices.Add(v);

    public void AddTriangle(int idx0, int idx1, int idx2) => _indices.AddRange(new[] { idx0, idx1, idx2 });

    public void PopulateUIVertex(ref UIVertex vertex, int i) => vertex = _vertices[i];

    public void SetUIVertex(UIVertex vertex, int i) => _vertices[i] = vertex;

    public void GetUIVertexStream(List<UIVertex> stream) {
      stream.Clear();
      foreach (int index in _indices) stream.Add(_vertices[index]);
    }
  }
}
