// Stand-in for UnityEngine.Mesh and the components that hold and render one (nothing is rendered): materials,
// and the blend shape weights of a skinned mesh held in memory.
using System.Collections.Generic;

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

    private Material _instance;

    // The renderer's own copy of its first material, made on first use, as in Unity.
    public Material material {
      get {
        if (sharedMaterial != null && !ReferenceEquals(sharedMaterial, _instance)) {
          Material[] materials = (Material[])sharedMaterials.Clone();
          materials[0] = _instance = new Material(materials[0]) { name = materials[0].name + " (Instance)" };
          sharedMaterials = materials;
        }
        return sharedMaterial;
      }
      set => sharedMaterial = _instance = value;
    }
  }

  public class MeshRenderer : Renderer { }

  public class SkinnedMeshRenderer : Renderer {
    [SerializeField] private List<float> m_BlendShapeWeights = new List<float>();

    public float GetBlendShapeWeight(int index) => index < m_BlendShapeWeights.Count ? m_BlendShapeWeights[index] : 0f;

    public void SetBlendShapeWeight(int index, float value) {
      while (m_BlendShapeWeights.Count <= index) m_BlendShapeWeights.Add(0f);
      m_BlendShapeWeights[index] = value;
    }
  }
}
