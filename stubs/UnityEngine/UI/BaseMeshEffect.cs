// Stand-in for UnityEngine.UI.BaseMeshEffect: changes the mesh of the Graphic on its object.
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
  public abstract class BaseMeshEffect : UIBehaviour {
    protected Graphic graphic => GetComponent<Graphic>();

    public abstract void ModifyMesh(VertexHelper vh);
  }
}
