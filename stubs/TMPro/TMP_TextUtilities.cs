// Stand-in for TMPro.TMP_TextUtilities: the link of a text under a point, the text laid out plainly: on one line
// across its rect, each visible character an equal width; the rect's world corners are the screen's pixels, as on an
// overlay canvas (whose camera is null).
using System;
using UnityEngine;

namespace TMPro {
  public static class TMP_TextUtilities {
    /// <summary>
    /// The camera is ignored; TMPro's maps through it.
    /// </summary>
    public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera) {
      var corners = new Vector3[4];
      text.rectTransform.GetWorldCorners(corners);
      if (position.y < corners[0].y || position.y > corners[1].y) return -1;
      TMP_TextInfo info = text.textInfo;
      float character = (position.x - corners[0].x) / (corners[3].x - corners[0].x) * info.characterCount;
      return Array.FindIndex(info.linkInfo, l => character >= l.linkTextfirstCharacterIndex && character < l.linkTextfirstCharacterIndex + l.linkTextLength);
    }
  }
}
