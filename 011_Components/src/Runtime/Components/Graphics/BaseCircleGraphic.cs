/*
 * Base for UI graphics shaped as discs, sectors or rings. It holds the shared Inspector settings
 * and passes the pixel-adjusted rect and the color to the subclass's PopulateMesh whenever the UI
 * rebuilds the mesh.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PrinoNo.UILib.Components.Graphics
{
    public abstract class BaseCircleGraphic : MaskableGraphic
    {
        [SerializeField]
        [Range(0f, 1f)]
        protected float _centerX = 0.5f;

        [SerializeField]
        [Range(0f, 1f)]
        protected float _centerY = 0.5f;

        /// <summary>
        /// In degrees, not clamped; VertexUtil measures it clockwise from straight up.
        /// </summary>
        [SerializeField]
        protected float _angleStart;

        [SerializeField]
        [Range(0f, 360f)]
        protected float _angleFill = 360f;

        [SerializeField]
        protected int _numSegments = 64;

        [SerializeField]
        protected Color _colorInner = Color.white;

        [SerializeField]
        protected Color _colorExternal = Color.white;

        public float AngleStart
        {
            get => _angleStart;
            set
            {
                _angleStart = value;
                // Marking the vertices dirty makes the UI rebuild the mesh with the new angle.
                SetVerticesDirty();
            }
        }

        public float AngleFill
        {
            get => _angleFill;
            set
            {
                _angleFill = value;
                SetVerticesDirty();
            }
        }

        protected Vector2 CenterNormalized => new Vector2(_centerX, _centerY);

        protected static bool IsAsymmetric(float centerX, float centerY) => centerX != 0.5f || centerY != 0.5f;

        /// <summary>
        /// Off-center, the normalized point is mapped into the rect: center (0.25, 0.5) in a 100 by
        /// 50 rect at the origin gives (25, 25).
        /// </summary>
        protected static Vector2 GetCenter(Vector2 centerNormalized, Rect rect, bool asymmetric) =>
            asymmetric ? Rect.NormalizedToPoint(rect, centerNormalized) : rect.center;

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            PopulateMesh(vh, GetPixelAdjustedRect(), color);
        }

        protected abstract void PopulateMesh(VertexHelper vh, Rect rect, Color32 color32);
    }
}
