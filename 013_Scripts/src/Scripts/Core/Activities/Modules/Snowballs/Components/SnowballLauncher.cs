/*
 * Turns press-and-hold on a UI element into a timed snowball throw. A three-state machine
 * (waiting, progress, charging) runs in Update and reads only a touch flag that the pointer
 * handlers set and clear. A press while waiting records the start time and calls
 * SnowballsModule.ProcessProgressStarted. Progress fills the circle and then calls
 * ProcessProgressFinished. Charging refills the recharge image before the next press is accepted,
 * and every phase measures time from that one press timestamp.
 */
using PrinoNo.UILib.Components.Graphics;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CyveVik.Activities.Modules.Snowballs.Components
{
    public class SnowballLauncher: MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
    {
        #region Constants

        private const float MaxProgressTime = 1.5f;

        #endregion

        #region Inspector

        [Header("Support")]
        [SerializeField] private BaseCircleGraphic _circleProgress = default;
        [SerializeField] private Image _imageRecharging = default;

        #endregion

        #region Enumerations

        private enum State { Waiting, Progress, Charging }

        #endregion

        #region Fields

        private State _state;
        /// <summary>
        /// True from pointer down until pointer up or exit, so dragging off the element counts as a
        /// release.
        /// </summary>
        private bool _isTouched;
        private float _progressStartTime;
        #endregion

        #region Events handling

        void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
        {
            _isTouched = true;
        }

        void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
        {
            _isTouched = false;
        }

        void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
        {
            _isTouched = false;
        }
        #endregion

        #region Lifecycle

        private void OnEnable()
        {
            // Each enable restarts from Waiting with an empty circle and a full recharge image,
            // dropping any throw in progress.
            _state = State.Waiting;
            _isTouched = false;
            _circleProgress.AngleFill = 0;
            _imageRecharging.fillAmount = 1;
        }

        private void Update()
        {
            // Computed in every state but ignored while waiting; Charging keeps counting from the
            // press rather than from when charging began.
            var progressTime = Time.time - _progressStartTime;

            switch (_state)
            {
                case State.Waiting:
                    ProcessWaiting();
                    break;
                case State.Progress:
                    ProcessProgress(progressTime);
                    break;
                case State.Charging:
                    ProcessCharging(progressTime);
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }
        #endregion

        #region Service methods

        private void ProcessProgress(float timeFromProgressStarted)
        {
            var progressFactor = Mathf.Clamp01(timeFromProgressStarted / MaxProgressTime);

            _circleProgress.AngleFill = progressFactor * 360;

            // Progress ends at 1.5 s held, or once released after 1.3 s. Releasing earlier does
            // not cancel, so a tap at 0.2 s still finishes just after 1.3 s.
            if (progressFactor >= 1.0f || (!_isTouched && timeFromProgressStarted > 1.3f))
            {
                _circleProgress.AngleFill = 0;
                _imageRecharging.fillAmount = 0;
                _state = State.Charging;
                SnowballsModule.ProcessProgressFinished();
            }
        }

        private void ProcessWaiting()
        {
            if (_isTouched)
            {
                _state = State.Progress;
                _progressStartTime = Time.time;
                SnowballsModule.ProcessProgressStarted();
            }
        }

        private void ProcessCharging(float progressTime)
        {
            // Recharge spans 1.5 s to 2.5 s after the press: finishing at 1.3 s leaves the image
            // empty until 1.5 s, and at 2.0 s it is half full.
            var chargeFactor = Mathf.InverseLerp(1.5f, 2.5f, progressTime);

            _imageRecharging.fillAmount = chargeFactor;

            if (chargeFactor >= 1.0f)
            {
                _state = State.Waiting;
            }
        }
        #endregion
    }
}
