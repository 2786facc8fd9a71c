/*
 * Adds vertices and triangles for filled sectors and ring arcs to a UI VertexHelper. Both meshes
 * step from angleStart through angleFill in numSegments equal steps and place each step on the
 * rect's edge ellipse through GetRimPoint. The UVs come from each vertex's position within the
 * rect.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PrinoNo.UILib.Utils
{
    public static class VertexUtil
    {
        public static void AddVert(VertexHelper vh, Color32 color, Vector2 position, Rect rect)
        {
            vh.AddVert(position, color, Rect.PointToNormalized(rect, position));
        }

        public static void AddDiskMesh(Vector2 center, bool asymmetric, float angleStart, float angleFill,
            int numSegments, VertexHelper vh, Rect rect, Color32 colorInner, Color32 colorExternal)
        {
            // Indices start after any vertices already in vh, so this mesh can be appended to
            // others.
            var centerIndex = vh.currentVertCount;

            numSegments = Mathf.Max(1, numSegments);

            AddVert(vh, colorInner, center, rect);

            // There are numSegments + 1 rim vertices: 4 segments over 360 degrees from 0 give the
            // angles 0, 90, 180, 270 and 360.
            for (var i = 0; i <= numSegments; i++)
            {
                var angle = angleStart + angleFill*i/numSegments;

                AddVert(vh, colorExternal, GetRimPoint(center, asymmetric, angle, rect, 0f), rect);

                if (i > 0)
                {
                    // Vertex centerIndex + i is rim step i - 1, so each triangle joins the center
                    // to two neighbouring rim points.
                    vh.AddTriangle(centerIndex, centerIndex + i, centerIndex + i + 1);
                }
            }
        }

        public static void AddRingMesh(float border, Vector2 center, bool asymmetric, float angleStart,
            float angleFill, int numSegments, VertexHelper vh, Rect rect, Color32 colorInner, Color32 colorExternal)
        {
            var startIndex = vh.currentVertCount;

            numSegments = Mathf.Max(1, numSegments);

            for (var i = 0; i <= numSegments; i++)
            {
                var angle = angleStart + angleFill*i/numSegments;

                AddVert(vh, colorExternal, GetRimPoint(center, asymmetric, angle, rect, 0f), rect);
                AddVert(vh, colorInner, GetRimPoint(center, asymmetric, angle, rect, border), rect);

                if (i > 0)
                {
                    // Each step adds its outer vertex and then its inner one. Here index is this
                    // step's outer vertex and index - 1 is the previous inner one, and the two
                    // triangles fill the quad between the two steps.
                    var index = startIndex + 2*i;

                    vh.AddTriangle(index - 2, index - 1, index + 1);
                    vh.AddTriangle(index - 2, index + 1, index);
                }
            }
        }

        private static Vector2 GetRimPoint(Vector2 center, bool asymmetric, float angle, Rect rect, float inset)
        {
            // Using sine for x and cosine for y puts 0 degrees straight up and 90 degrees to the
            // right.
            var radians = angle*Mathf.Deg2Rad;
            var directionX = Mathf.Sin(radians);
            var directionY = Mathf.Cos(radians);

            // Off-center, the radius along each axis is the distance to the edge the direction
            // points at, so the shape still reaches every side.
            var radiusX = asymmetric
                ? directionX < 0f ? center.x - rect.xMin : rect.xMax - center.x
                : rect.width/2f;
            var radiusY = asymmetric
                ? directionY < 0f ? center.y - rect.yMin : rect.yMax - center.y
                : rect.height/2f;

            return new Vector2(
                center.x + directionX*Mathf.Max(0f, radiusX - inset),
                center.y + directionY*Mathf.Max(0f, radiusY - inset)
            );
        }
    }
}
