/*
 * Turns presses on a UI control into throw cycles: Waiting until touched, Progress while the ring
 * fills, then Charging while the recharge image refills before the next press is accepted. Pointer
 * callbacks only set a touch flag; Update reads that flag each frame. The module is told when
 * progress starts and finishes, so snowball entities can react.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using PrinoNo.UILib.Components.Graphics;

namespace CyveVik.Gamification.Modules.Snowballs.Components
{
    public class SnowballLauncher : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
    {
        [SerializeField]
        private BaseCircleGraphic _circleProgress;
        [SerializeField]
        private Image _imageRecharging;
        private State _state;
        private bool _isTouched;
        private float _progressStartTime;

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

        private void OnEnable()
        {
            _state = State.Waiting;
            _isTouched = false;
            _circleProgress.AngleFill = 0f;
            _imageRecharging.fillAmount = 1f;
        }

        private void Update()
        {
            // All timings, including charging, are measured from the moment progress started.
            var timeFromProgressStarted = (Time.time - _progressStartTime);
            switch (_state)
            {
                case State.Waiting:
                    ProcessWaiting();
                    
                    break;
                case State.Progress:
                    ProcessProgress(timeFromProgressStarted);

                    break;
                
                case State.Charging:
                    ProcessCharging(timeFromProgressStarted);

                    break;
                
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        
        private void ProcessProgress(float timeFromProgressStarted)
        {
            const float overthrowFinishTime = 1.3f;
            const float maxFinishTime = 1.5f;
            var progressPercent = Mathf.Clamp01(timeFromProgressStarted / maxFinishTime);
            _circleProgress.AngleFill = progressPercent * 360f;
            // Releasing lets the throw end once 1.3 s have passed; holding keeps it going until
            // the ring is full at 1.5 s. Example: if released at 0.5 s, the ring keeps filling and
            // the throw finishes just after 1.3 s, at about 312 degrees.
            var overthrowTimeIsOver = !_isTouched && timeFromProgressStarted > overthrowFinishTime;
            if (progressPercent < 1f && overthrowTimeIsOver == false) return;
            _circleProgress.AngleFill = 0f;
            _imageRecharging.fillAmount = 0f;
            _state = State.Charging;
            SnowballsGamificationModule.ProcessProgressFinished();
        }

        private void ProcessWaiting()
        {
            if (_isTouched == false) return;
            _state = State.Progress;
            _progressStartTime = Time.time;
            SnowballsGamificationModule.ProcessProgressStarted();
        }

        private void ProcessCharging(float progressTime)
        {
            const float chargingStartTime = 1.5f;
            const float chargingEndTime = 2.5f;
            // Time still counts from the press, so the bar stays empty until 1.5 s and is full by
            // 2.5 s; for example, 2.0 s gives 0.5. A throw that ends at 1.3 s therefore shows an
            // empty bar for about 0.2 s.
            var amount = Mathf.InverseLerp(chargingStartTime, chargingEndTime, progressTime);
            _imageRecharging.fillAmount = amount;
            if (amount < 1f) return;
            _state = State.Waiting;
        }

        private enum State
        {
            Waiting,

            Progress,

            Charging
        }
    }
}
