// Stand-in for UnityEngine.UI.AspectRatioFitter: holds the aspect ratio (nothing is laid out).
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
  public class AspectRatioFitter : UIBehaviour {
    public float aspectRatio { get; set; } = 1f;
  }
}
