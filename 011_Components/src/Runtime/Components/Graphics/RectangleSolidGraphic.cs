/*
 * Builds a filled rectangle as a triangle fan around a center vertex, where each corner is a
 * single sharp vertex or a quarter disk. ProcessCorners walks the corners in order, adding their
 * vertices and recording in _indexesForNonCorners the boundary vertices the fan must reach.
 * AddNonCornersTriangles then joins each consecutive pair of recorded vertices to the center.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PrinoNo.UILib.Utils;

namespace PrinoNo.UILib.Components.Graphics
{
    [AddComponentMenu("PrinoNo/RectangleSolidGraphic")]
    public class RectangleSolidGraphic : BaseRectangleGraphic
    {
        private const int MaxNonCorners = 12;
        private const int MinNonCorners = 4;

        /// <summary>
        /// Used as the inner color of the corner disks; colorInner tints only the center vertex.
        /// </summary>
        [SerializeField]
        protected Color _colorMiddle = Color.white;

        private readonly List<int> _indexesForNonCorners = new List<int>(MaxNonCorners);

        protected override void PopulateMesh(VertexHelper vh, Rect rect, Color32 color32)
        {
            UpdateArrays(rect);

            var numCorners = GetNumCorners();
            // Each square corner records 1 index and each rounded corner records 3, so there are 4
            // + 2n fan triangles. For example, 40 segments with 2 rounded corners gives (40 - 8)/2
            // = 16 per corner.
            var numNonCorners = MinNonCorners + 2*numCorners;
            var numSegmentsForEachCorner = numCorners > 0 ? (_numSegments - numNonCorners)/numCorners : 0;

            var center = rect.center;
            var colorInner = color32 * _colorInner;
            var colorMiddle = color32 * _colorMiddle;
            var colorExternal = color32 * _colorExternal;

            _indexesForNonCorners.Clear();

            vh.Clear();

            // The center must be vertex 0 because every fan triangle uses index 0, which relies on
            // the Clear just above.
            VertexUtil.AddVert(vh, colorInner, center, rect);

            ProcessCorners(numSegmentsForEachCorner, vh, rect, colorMiddle, colorExternal);
            AddNonCornersTriangles(vh);
        }

        private void ProcessCorners(int numCornerSegments, VertexHelper vh, Rect rect, Color32 colorMiddle,
            Color32 colorExternal)
        {
            for (var i = 0; i < HasCornerArray.Length; i++)
            {
                if (HasCornerArray[i])
                {
                    // This records the second and then the first vertex the disk will add, and
                    // after AddCorner it records the disk's last vertex.
                    _indexesForNonCorners.Add(vh.currentVertCount + 1);
                    _indexesForNonCorners.Add(vh.currentVertCount);

                    AddCorner(i, numCornerSegments, vh, colorMiddle, colorExternal);

                    _indexesForNonCorners.Add(vh.currentVertCount - 1);
                }
                else
                {
                    _indexesForNonCorners.Add(vh.currentVertCount);

                    VertexUtil.AddVert(vh, colorExternal, RectCorners[i], rect);
                }
            }
        }

        private void AddCorner(int i, int numSegments, VertexHelper vh, Color32 colorMiddle, Color32 colorExternal)
        {
            // Start angles are 180, 270, 0 and 90 degrees for indexes 0 to 3. The disk center
            // moves one radius inward on both axes, and its rect is a 2r square.
            var angleStart = 90f*(i > 1 ? i - 2 : i + 2);
            var radius = RadiusArray[i];
            var center = RectCorners[i];
            var radiusDouble = radius*2;
            var rectCorner = new Rect(0f, 0f, radiusDouble, radiusDouble);

            center.x += i < 2 ? radius : -radius;
            center.y += i == 0 || i == 3 ? radius : -radius;

            rectCorner.center = center;

            VertexUtil.AddDiskMesh(center, false, angleStart, Constants.NinetyDegrees, numSegments, vh, rectCorner,
                colorMiddle, colorExternal);
        }

        private void AddNonCornersTriangles(VertexHelper vh)
        {
            for (var i = 0; i < _indexesForNonCorners.Count; i++)
            {
                // The last recorded vertex pairs with the first, which closes the fan.
                var index2 = i < _indexesForNonCorners.Count - 1 ? i + 1 : 0;

                vh.AddTriangle(0, _indexesForNonCorners[i], _indexesForNonCorners[index2]);
            }
        }
    }
}
