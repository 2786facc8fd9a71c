/*
 * Multiplies each vertex color of the graphic's mesh by a color that a subclass chooses from the
 * vertex position. That position is clamped and normalized to 0..1 inside the pixel-adjusted rect.
 * A white multiplier leaves a vertex unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PrinoNo.UILib.Components.Effects
{
    public abstract class BaseGradientEffect : BaseMeshEffect
    {
        [SerializeField]
        public Gradient _gradient = new Gradient();

        private UIVertex _vertex;

        public override void ModifyMesh(VertexHelper vh)
        {
            if (enabled)
            {
                var rect = graphic.GetPixelAdjustedRect();

                for (var i = 0; i < vh.currentVertCount; i++)
                {
                    vh.PopulateUIVertex(ref _vertex, i);
                    _vertex.color = _vertex.color * GetColorMultiplier(Rect.PointToNormalized(rect, _vertex.position));

                    vh.SetUIVertex(_vertex, i);
                }
            }
        }

        protected abstract Color GetColorMultiplier(Vector2 normalized);
    }
}
