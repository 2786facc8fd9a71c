/*
 * Samples _gradient at the normalized x, so time 0 is the left edge.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PrinoNo.UILib.Components.Effects
{
    [AddComponentMenu("PrinoNo/HorizontalGradientEffect")]
    public class HorizontalGradientEffect : BaseGradientEffect
    {
        protected override Color GetColorMultiplier(Vector2 normalized)
        {
            return _gradient.Evaluate(normalized.x);
        }
    }
}
