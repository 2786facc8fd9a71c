/*
 * Samples _gradient at the normalized y, so time 0 is the bottom edge.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PrinoNo.UILib.Components.Effects
{
    [AddComponentMenu("PrinoNo/VerticalGradientEffect")]
    public class VerticalGradientEffect : BaseGradientEffect
    {
        protected override Color GetColorMultiplier(Vector2 normalized)
        {
            return _gradient.Evaluate(normalized.y);
        }
    }
}
