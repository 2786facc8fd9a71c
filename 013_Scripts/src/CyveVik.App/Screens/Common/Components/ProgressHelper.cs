using UnityEngine;
using PrinoNo.UILib.Components.Graphics;

namespace CyveVik.App.Screens.Common.Components
{
    /// <summary>
    /// Fills its circle again and again, once a duration
    /// </summary>
    public class ProgressHelper : MonoBehaviour
    {
        [SerializeField] private BaseCircleGraphic _circleProgress;

        private float _duration = 1f;

        public void SetDuration(float duration) => _duration = duration;

        private void Update() => _circleProgress.AngleFill = 360f * (Time.time % _duration) / _duration;
    }
}
