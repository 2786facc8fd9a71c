/*
 * Base for UI rectangles with rounded corners. UpdateArrays turns the Inspector radii into
 * per-corner radii fitted to the current rect, and the subclass's PopulateMesh builds the mesh
 * from them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PrinoNo.UILib.Components.Graphics
{
    public abstract class BaseRectangleGraphic : MaskableGraphic
    {
        private const int NumRectCorners = 4;

        /// <summary>
        /// One radius per corner, in RectCorners order; missing entries count as 0.
        /// </summary>
        [SerializeField]
        protected float[] _radii = { 10f, 10f, 10f, 10f };

        [SerializeField]
        protected int _numSegments = 64;

        [SerializeField]
        protected Color _colorInner = Color.white;

        [SerializeField]
        protected Color _colorExternal = Color.white;

        protected readonly bool[] HasCornerArray = new bool[NumRectCorners];
        protected readonly Vector2[] RectCorners = new Vector2[NumRectCorners];
        protected readonly float[] RadiusArray = new float[NumRectCorners];

        protected void UpdateArrays(Rect rect)
        {
            // The corners go bottom-left, top-left, top-right, bottom-right.
            RectCorners[0] = new Vector2(rect.xMin, rect.yMin);
            RectCorners[1] = new Vector2(rect.xMin, rect.yMax);
            RectCorners[2] = new Vector2(rect.xMax, rect.yMax);
            RectCorners[3] = new Vector2(rect.xMax, rect.yMin);

            // No radius may exceed half the shorter side. In a 100 by 40 rect, a radius of 30
            // becomes 20 and a negative one becomes 0.
            var maxRadius = Mathf.Min(rect.width, rect.height)/2f;

            for (var i = 0; i < NumRectCorners; i++)
            {
                RadiusArray[i] = Mathf.Clamp(i < _radii.Length ? _radii[i] : 0f, 0f, Mathf.Max(0f, maxRadius));
                // A radius of 0 means a sharp corner.
                HasCornerArray[i] = RadiusArray[i] > 0f;
            }
        }

        /// <summary>
        /// Counts the rounded corners as of the last UpdateArrays call, so that call must come
        /// first.
        /// </summary>
        protected int GetNumCorners()
        {
            var numCorners = 0;

            foreach (var hasCorner in HasCornerArray)
            {
                if (hasCorner)
                {
                    numCorners++;
                }
            }

            return numCorners;
        }

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            PopulateMesh(vh, GetPixelAdjustedRect(), color);
        }

        protected abstract void PopulateMesh(VertexHelper vh, Rect rect, Color32 color32);
    }
}
