/*
 * Samples _gradient along the direction VectorUtil.GetDirection returns for _angle, measured from
 * a movable center point.
 */
using UnityEngine;
using UnityEngine.UI;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace PrinoNo.UILib.Components.Effects
{
    [AddComponentMenu("PrinoNo/LinearGradientEffect")]
    public class LinearGradientEffect : BaseGradientEffect
    {
        [SerializeField]
        public float _length = 1f;

        [SerializeField]
        [Range(0f, 1f)]
        public float _centerX = 0.5f;
        [SerializeField]
        [Range(0f, 1f)]
        public float _centerY = 0.5f;
        [SerializeField]
        [Range(0f, 360f)]
        public float _angle = 0f;

        private Vector2 CenterNormalized => new Vector2(_centerX, _centerY);

        protected override Color GetColorMultiplier(Vector2 normalized)
        {
            var direction = VectorUtil.GetDirection(_angle*Mathf.Deg2Rad);
            var includePosition = (normalized - CenterNormalized);
            // The factor is the vertex offset from the center projected onto that direction.
            var factor = Vector2.Dot(direction, includePosition);
            // The shift by 0.5 puts the center at time 0.5 before scaling by _length; e.g. factor
            // 0.2 with _length 2 gives 1.4.
            var sign = (0.5f + factor) * _length;

            return _gradient.Evaluate(sign);
        }
    }
}
