// Stand-in for UnityEngine.LODGroup and LOD: the levels of detail with their renderers, held (nothing is rendered).
namespace UnityEngine {
  public struct LOD {
    public Renderer[] renderers;
    public float screenRelativeTransitionHeight;
  }

  public class LODGroup : Component {
    [SerializeField] private LOD[] m_LODs = new LOD[0];

    public LOD[] GetLODs() => (LOD[])m_LODs.Clone();

    public void SetLODs(LOD[] lods) => m_LODs = (LOD[])lods.Clone();
  }
}
