// Stand-in for Unity's VectorGraphics SVGImage: a UI graphic holding a vector sprite; nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace Unity.VectorGraphics {
  public class SVGImage : MaskableGraphic {
    [field: SerializeField] public Sprite sprite { get; set; }
    [field: SerializeField] public bool preserveAspect { get; set; }
  }
}
