// Stand-in for UnityEngine.UI.ScrollRect: holds its scroll position; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
  public class ScrollRect : UIBehaviour {
    public RectTransform content;
    public float verticalNormalizedPosition { get; set; } = 1f;
  }
}
