/*
 * Gives each rect corner its own multiplier and blends the four bilinearly; the inherited
 * _gradient is not read here.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PrinoNo.UILib.Components.Effects
{
    [AddComponentMenu("PrinoNo/CornersGradientEffect")]
    public class CornersGradientEffect : BaseGradientEffect
    {
        [SerializeField]
        public Color _colorBottomLeft = Color.white;
        [SerializeField]
        public Color _colorTopLeft = Color.white;
        [SerializeField]
        public Color _colorTopRight = Color.white;
        [SerializeField]
        public Color _colorBottomRight = Color.white;

        protected override Color GetColorMultiplier(Vector2 normalized)
        {
            // Blends each side vertically first, then blends the sides horizontally; e.g. at (0.5,
            // 0) the result is the average of the two bottom colors.
            var leftColor = Color.Lerp(_colorBottomLeft, _colorTopLeft, normalized.y);
            var rightColor = Color.Lerp(_colorBottomRight, _colorTopRight, normalized.y);

            return Color.Lerp(leftColor, rightColor, normalized.x);
        }
    }
}
