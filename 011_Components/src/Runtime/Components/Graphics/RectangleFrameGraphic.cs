/*
 * Builds a frame of thickness _border whose four corners are each a quarter ring or a square
 * joint. ProcessCorners adds each corner's vertices in order and records a start pair and an end
 * pair of vertex indexes. AddNonCornersTriangles then joins each corner's end pair to the next
 * corner's start pair, which forms the straight sides.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PrinoNo.UILib.Utils;

namespace PrinoNo.UILib.Components.Graphics
{
    [AddComponentMenu("PrinoNo/RectangleFrameGraphic")]
    public class RectangleFrameGraphic : BaseRectangleGraphic
    {
        /// <summary>
        /// Each straight side is one quad of two triangles and four recorded indexes, hence 8
        /// triangles and 16 indexes.
        /// </summary>
        private const int NonCornersQuads = 4;
        private const int InQuadIndexes = 4;
        private const int NonCornersTriangles = NonCornersQuads * 2;
        private const int NonCornersIndexes = NonCornersQuads * InQuadIndexes;

        [SerializeField]
        protected float _border = 10f;

        private readonly List<int> _indexesForNonCorners = new List<int>(NonCornersIndexes);

        protected override void PopulateMesh(VertexHelper vh, Rect rect, Color32 color32)
        {
            UpdateArrays(rect);

            var numCorners = GetNumCorners();
            // Segments left after the 8 side triangles are split by integer division among rounded
            // corners; e.g. 48 with 4 rounded gives 10 each.
            var segmentsByCorner = numCorners > 0 ? (_numSegments - NonCornersTriangles)/numCorners : 0;
            var colorInner = color32 * _colorInner;
            var colorExternal = color32 * _colorExternal;

            // Recorded indexes count vertices from an empty helper, so both must be reset.
            _indexesForNonCorners.Clear();

            vh.Clear();

            ProcessCorners(segmentsByCorner, vh, rect, colorInner, colorExternal);
            AddNonCornersTriangles(vh);
        }

        private void ProcessCorners(int numCornerSegments, VertexHelper vh, Rect rect, Color32 colorInner,
            Color32 colorExternal)
        {
            for (var i = 0; i < HasCornerArray.Length; i++)
            {
                if (HasCornerArray[i])
                {
                    // The ring's first two new vertices form the start pair, and after AddRing its
                    // last two form the end pair.
                    AddTwoIndexesForNonCorners(vh.currentVertCount, vh.currentVertCount + 1);

                    AddRing(i, numCornerSegments, vh, colorInner, colorExternal);

                    AddTwoIndexesForNonCorners(vh.currentVertCount - 2, vh.currentVertCount - 1);
                }
                else
                {
                    // A square corner's two vertices, outer then inner, serve as both its start
                    // and end pair.
                    AddTwoIndexesForNonCorners(vh.currentVertCount + 1, vh.currentVertCount);
                    AddTwoIndexesForNonCorners(vh.currentVertCount + 1, vh.currentVertCount);

                    // The inner vertex moves _border rightward for indexes 0 and 1 and upward for
                    // indexes 0 and 3, and the opposite way otherwise.
                    var x = RectCorners[i].x + (i < 2 ? _border : -_border);
                    var y = RectCorners[i].y + (i == 0 || i == 3 ? _border : -_border);

                    VertexUtil.AddVert(vh, colorInner, new Vector2(x, y), rect);
                    VertexUtil.AddVert(vh, colorExternal, RectCorners[i], rect);
                }
            }
        }

        private void AddTwoIndexesForNonCorners(int index0, int index1)
        {
            _indexesForNonCorners.Add(index0);
            _indexesForNonCorners.Add(index1);
        }

        private void AddRing(int i, int numSegments, VertexHelper vh, Color32 colorInner, Color32 colorExternal)
        {
            // Start angles are 180, 270, 0 and 90 degrees for indexes 0 to 3.
            var angleStart = 90f*(i > 1 ? i - 2 : i + 2);
            var radius = RadiusArray[i];
            var center = RectCorners[i];
            // The ring's center sits one radius inward on both axes, and its rect is a 2r square;
            // e.g. radius 8 gives 16 by 16.
            var radiusDouble = radius*2;
            var rectCorner = new Rect(0f, 0f, radiusDouble, radiusDouble);

            center.x += i < 2 ? radius : -radius;
            center.y += i == 0 || i == 3 ? radius : -radius;

            rectCorner.center = center;

            VertexUtil.AddRingMesh(_border, center, false, angleStart, Constants.NinetyDegrees, numSegments, vh,
                rectCorner, colorInner, colorExternal);
        }

        private void AddNonCornersTriangles(VertexHelper vh)
        {
            // This reads 16 entries, so four corners with four recorded indexes each are required.
            for (var i = 0; i < NonCornersQuads; i++)
            {
                // Quad i joins the previous corner's end pair, wrapping from corner 3, to corner
                // i's start pair; e.g. i 0 uses entries 14 and 15 with 1 and 0.
                var firstSide0 = i == 0 ? NonCornersIndexes - 2 : i*InQuadIndexes - 2;
                var firstSide1 = firstSide0 + 1;
                var secSide0 = i*InQuadIndexes + 1;
                var secSide1 = secSide0 - 1;

                vh.AddTriangle(
                    _indexesForNonCorners[firstSide0], 
                    _indexesForNonCorners[firstSide1],
                    _indexesForNonCorners[secSide0]
                );

                vh.AddTriangle(
                    _indexesForNonCorners[firstSide0], 
                    _indexesForNonCorners[secSide0],
                    _indexesForNonCorners[secSide1]
                );
            }
        }
    }
}
