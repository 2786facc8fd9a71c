// Stand-in for TMPro.TMP_TextUtilities: the link of a text under a point; nothing is drawn, so no link is under any.
using UnityEngine;

namespace TMPro {
  public static class TMP_TextUtilities {
    public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera) => -1;
  }
}
