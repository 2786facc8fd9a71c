// Stand-in for TMPro.TMP_Text and TextMeshProUGUI: TextMeshPro's texts; they hold the text they show and its
// colour (via Graphic), and lay the text out into its text info (its characters and links); nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro {
  public abstract class TMP_Text : MaskableGraphic {
    [SerializeField] protected string m_text = "";

    public virtual string text {
      get => m_text;
      set => m_text = value;
    }

    public TMP_TextInfo textInfo => new TMP_TextInfo(text);
  }

  public class TextMeshProUGUI : TMP_Text { }
}
