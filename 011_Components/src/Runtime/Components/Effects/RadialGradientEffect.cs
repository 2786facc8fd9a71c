/*
 * Samples _gradient by the distance of the vertex from CoreLibValues.Half2 in normalized space,
 * doubled before evaluation.
 */
using UnityEngine;
using UnityEngine.UI;
using PrinoNo.CoreLib.Constants;

namespace PrinoNo.UILib.Components.Effects
{
    [AddComponentMenu("PrinoNo/RadialGradientEffect")]
    public class RadialGradientEffect : BaseGradientEffect
    {
        [SerializeField]
        private bool _useRectangleInterpolation;

        protected override Color GetColorMultiplier(Vector2 normalized)
        {
            var position = normalized - CoreLibValues.Half2;

            if (_useRectangleInterpolation)
            {
                // Scales each axis by that axis of the offset's unit vector; e.g. the offset (0.3,
                // 0.4) becomes (0.18, 0.32), a magnitude of about 0.37 instead of 0.5.
                var nextPosition = position.normalized;

                position.x *= nextPosition.x;
                position.y *= nextPosition.y;
            }

            return _gradient.Evaluate(2f*position.magnitude);
        }
    }
}
