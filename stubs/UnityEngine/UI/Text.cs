// Stand-in for UnityEngine.UI.Text: holds the text it shows.
namespace UnityEngine.UI {
  public class Text : MaskableGraphic {
    [SerializeField] protected string m_Text = "";

    public virtual string text {
      get => m_Text;
      set => m_Text = value;
    }
  }
}
