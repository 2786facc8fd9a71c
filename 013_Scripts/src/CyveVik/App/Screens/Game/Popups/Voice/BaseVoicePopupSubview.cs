/*
 * Base for the voice popups that close themselves after a countdown. Enabling the popup starts a
 * coroutine that turns a circle graphic and shows the remaining whole seconds each frame. When the
 * time runs out, the coroutine calls Hide.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using CyveVik.App.Screens.Common;
using PrinoNo.UILib.Components.Graphics;

namespace CyveVik.App.Screens.Game.Popups.Voice
{
    public abstract class BaseVoicePopupSubview : BasePopupSubview
    {
        /// <summary>
        /// Countdown length in seconds, set in the Inspector.
        /// </summary>
        [SerializeField] private float _waitingDuration = 10;

        [SerializeField] private BaseCircleGraphic _circleProgress = default;
        [SerializeField] private TextMeshProUGUI _textProgress = default;
        
        #region OnEnabe/OnDisable
        
        protected override void OnEnable()
        {
            base.OnEnable();
            
            // Unity stops a MonoBehaviour's coroutines when its object is deactivated, so each
            // time the popup is shown again the countdown restarts from full.
            StartCoroutine(WaitingCoroutine());
        }
        
        private IEnumerator WaitingCoroutine()
        {
            var startTime = Time.time;

            // Uses <=, so elapsed never goes past the duration inside the loop and the shown
            // remaining time never goes below zero.
            while (Time.time <= startTime + _waitingDuration)
            {
                // Elapsed time is mapped onto 0–360 degrees. For example, with a 10 s duration and
                // 2.5 s elapsed, the angle is 90.
                var angle = 360 * (Time.time - startTime) / _waitingDuration;
                _circleProgress.AngleFill = angle;
                _circleProgress.AngleStart = angle;
                
                // Remaining seconds are cut down to a whole number and padded to two digits. For
                // example, 10 − 3.4 = 6.6 shows "06".
                _textProgress.text = $"{(int)(_waitingDuration - (Time.time - startTime)):D2}";
                
                yield return null;
            }
            Hide();
        }
        #endregion
    }
}
