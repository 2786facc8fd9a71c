/*
 * Shared drawing constants for editor gizmos and scene labels: alpha bounds as color bytes, a
 * label height, a flattened plane scale, and one bold, white, bottom-centred label style.
 */
using UnityEngine;

namespace CyveVik.Core.Constants
{
    public static class Gui
    {
        public const byte GizmosAlphaMin = 64;
        public const byte GizmosAlphaMax = 192;
        public const float LabelY = 2.5f;
        public static readonly GUIStyle GuiStyle =
            new GUIStyle
            {
                alignment = TextAnchor.LowerCenter,
                fontSize = 12,
                fontStyle = FontStyle.Bold,
                fixedWidth = 200,
                fixedHeight = 200,
                normal = { textColor = Color.white }
            };
       public static readonly Vector3 GizmosPlaneScale = new Vector3(1, 0.01f, 1);
    }
}
