// Stand-in for TMPro.TMP_TextInfo and TMP_LinkInfo: what the drawn text holds; nothing is drawn, so it holds
// no links.
namespace TMPro {
  public class TMP_TextInfo {
    public TMP_LinkInfo[] linkInfo = new TMP_LinkInfo[0];
  }

  public struct TMP_LinkInfo {
    internal string linkID;

    public string GetLinkID() => linkID ?? "";
  }
}
