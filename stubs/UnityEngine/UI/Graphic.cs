// Stand-in for UnityEngine.UI.Graphic: holds colour and material; a rebuild generates the mesh through
// OnPopulateMesh and the mesh effects on the object, as Unity does; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
  [RequireComponent(typeof(RectTransform))]
  public abstract class Graphic : UIBehaviour {
    [SerializeField] protected Color m_Color = Color.white;
    [SerializeField] protected Material m_Material;
    private bool _verticesDirty = true;

    public virtual Color color {
      get => m_Color;
      // Unity dirties vertices only when the colour changes; this stub does on every set.
      set {
        m_Color = value;
        SetVerticesDirty();
      }
    }

    public virtual Material material {
      // Unity gives the default material when none is set; here null stays null.
      get => m_Material;
      set => m_Material = value;
    }

    public RectTransform rectTransform => GetComponent<RectTransform>();

    public virtual void SetVerticesDirty() => _verticesDirty = true;

    public Rect GetPixelAdjustedRect() => rectTransform.rect;

    protected virtual void OnPopulateMesh(VertexHelper vh) {
      Rect r = GetPixelAdjustedRect();
      Color32 c = color;
      vh.Clear();
      vh.AddVert(new Vector3(r.xMin, r.yMin), c, new Vector2(0f, 0f));
      vh.AddVert(new Vector3(r.xMin, r.yMax), c, new Vector2(0f, 1f));
      vh.AddVert(new Vector3(r.xMax, r.yMax), c, new Vector2(1f, 1f));
      vh.AddVert(new Vector3(r.xMax, r.yMin), c, new Vector2(1f, 0f));
      vh.AddTriangle(0, 1, 2);
      vh.AddTriangle(2, 3, 0);
    }

    protected virtual void LateUpdate() {
      if (!_verticesDirty) return;
      _verticesDirty = false;
      var vh = new VertexHelper();
      OnPopulateMesh(vh);
      foreach (BaseMeshEffect effect in GetComponents<BaseMeshEffect>()) {
        if (effect.enabled) effect.ModifyMesh(vh);
      }
    }
  }

  public abstract class MaskableGraphic : Graphic { }
}
