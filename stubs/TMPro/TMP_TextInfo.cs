// Stand-in for TMPro.TMP_TextInfo and TMP_LinkInfo: what the text holds as laid out: its visible characters (the text
// without its tags) and its links, from the text's <link="ID">...</link> tags; nothing is drawn.
using System.Linq;
using System.Text.RegularExpressions;

namespace TMPro {
  public class TMP_TextInfo {
    internal int characterCount;
    public TMP_LinkInfo[] linkInfo;

    internal TMP_TextInfo(string text) {
      characterCount = Visible(text).Length;
      linkInfo = Regex.Matches(text, "<link=\"?([^\">]*)\"?>(.*?)</link>", RegexOptions.Singleline).Select(m => new TMP_LinkInfo {
        linkID = m.Groups[1].Value,
        linkTextfirstCharacterIndex = Visible(text.Substring(0, m.Index)).Length,
        linkTextLength = Visible(m.Groups[2].Value).Length
      }).ToArray();
    }

    private static string Visible(string text) => Regex.Replace(text, "<[^<>]*>", "");
  }

  public struct TMP_LinkInfo {
    internal string linkID;
    internal int linkTextfirstCharacterIndex;
    internal int linkTextLength;

    public string GetLinkID() => linkID ?? "";
  }
}
