// Stand-in for UnityEngine.GUIStyle: the look of an immediate-mode label (held, not drawn).
namespace UnityEngine {
  public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

  public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

  public class GUIStyleState {
    public Color textColor { get; set; }
  }

  public class GUIStyle {
    public TextAnchor alignment { get; set; }
    public int fontSize { get; set; }
    public FontStyle fontStyle { get; set; }
    public float fixedWidth { get; set; }
    public float fixedHeight { get; set; }
    public GUIStyleState normal { get; set; } = new GUIStyleState();
  }
}
