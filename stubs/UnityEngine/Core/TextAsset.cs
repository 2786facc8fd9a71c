// Stand-in for UnityEngine.TextAsset: a text file of the project (the host makes it from content/).
using System.Text;

namespace UnityEngine {
  public class TextAsset : Object {
    [SerializeField] private string m_Text;

    public TextAsset() : this("") { }

    public TextAsset(string text) => m_Text = text ?? "";

    public string text => m_Text;

    public byte[] bytes => Encoding.UTF8.GetBytes(m_Text);
  }
}
