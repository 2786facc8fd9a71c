/*
 * Builds a filled circle or arc: it resolves the center, tints the inner and outer colors by the
 * graphic color, and clears old geometry. The mesh itself comes from VertexUtil.AddDiskMesh.
 */
using UnityEngine;
using UnityEngine.UI;
using PrinoNo.UILib.Utils;

namespace PrinoNo.UILib.Components.Graphics
{
    [AddComponentMenu("PrinoNo/CircleDiskGraphic")]
    public class CircleDiskGraphic : BaseCircleGraphic
    {
        protected override void PopulateMesh(VertexHelper vh, Rect rect, Color32 color32)
        {
            var asymmetric = IsAsymmetric(_centerX, _centerY);
            var center = GetCenter(CenterNormalized, rect, asymmetric);
            var colorInner = color32 * _colorInner;
            var colorExternal = color32 * _colorExternal;

            // The helper appends to what vh already holds, so the old mesh must go first.
            vh.Clear();

            VertexUtil.AddDiskMesh(center, asymmetric, _angleStart, _angleFill, _numSegments, vh, rect, colorInner, colorExternal);
        }
    }
}
