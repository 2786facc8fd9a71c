// Stand-in for UnityEngine.Mesh and the components that hold and render one (nothing is rendered).
namespace UnityEngine {
  public sealed class Mesh : Object { }

  public sealed class MeshFilter : Component {
    public Mesh sharedMesh { get; set; }
    public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
  }

  public class Renderer : Component {
    public Material[] sharedMaterials { get; set; } = new Material[0];
    public Material sharedMaterial {
      get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null;
      set => sharedMaterials = new[] { value };
    }
    public bool enabled { get; set; } = true;
  }

  public class MeshRenderer : Renderer { }
}
