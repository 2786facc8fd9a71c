// Stand-in for TMPro.TMP_Text and TextMeshProUGUI: TextMeshPro's texts; they hold the text they show and its
// colour (via Graphic); nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro {
  public abstract class TMP_Text : MaskableGraphic {
    [SerializeField] protected string m_text = "";

    public virtual string text {
      get => m_text;
      set => m_text = value;
    }

    public TMP_TextInfo textInfo { get; } = new TMP_TextInfo();
  }

  public class TextMeshProUGUI : TMP_Text { }
}
