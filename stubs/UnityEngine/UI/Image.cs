// Stand-in for UnityEngine.UI.Image: holds its sprite, type and fill amount (colour via Graphic); nothing is drawn.
namespace UnityEngine.UI {
  public class Image : MaskableGraphic {
    public enum Type { Simple, Sliced, Tiled, Filled }

    [SerializeField] private float m_FillAmount = 1f;

    [field: SerializeField] public Sprite sprite { get; set; }
    [field: SerializeField] public Type type { get; set; }
    [field: SerializeField] public bool preserveAspect { get; set; }

    public float fillAmount {
      get => m_FillAmount;
      set => m_FillAmount = Mathf.Clamp01(value);
    }
  }
}
