/*
 * Spins a part of the character by the pointer's motion while the input's spin mode equals the
 * subclass's mode and a touch is held. Vertical motion pitches one transform within a clamped
 * range, and horizontal motion yaws either the whole character or a second transform. Init can
 * supply a condition that picks which of the two is yawed.
 */
using System;
using UnityEngine;
using CyveVik.App.Model.InputControl;
using CyveVik.App.Model.InputControl.Enumerations;
using CyveVik.App.Modules.Character.Entities;
using CyveVik.App.Modules.Input;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.App.Modules.Character.Components.My.Spin
{
    /// <summary>
    /// Turns a part of my character (head, hand) with the pointer while the input's spin mode is its own
    /// </summary>
    public abstract class BaseSpinner : MonoBehaviour
    {
        private const float DegreesPerPixel = 0.2f;
        private const float MaxSpinX = 75f;

        [SerializeField] private Transform _transformSpinX;
        [SerializeField] private Transform _transformSpinY;

        private Func<bool> _canRotateCharacter = () => true;
        private Vector3 _lastPointerPosition;

        protected abstract SpinMode TargetSpinMode { get; }
        protected abstract bool ToRotateCharacter { get; }

        public void Init(Func<bool> canRotateCharacter)
        {
            _canRotateCharacter = canRotateCharacter;
        }

        private void Update()
        {
            var pointerPosition = InputModule.LastGazePosition;
            var delta = pointerPosition - _lastPointerPosition;

            // The last position is stored every frame, even when not spinning, so the first
            // spinning frame measures only that frame's motion.
            _lastPointerPosition = pointerPosition;

            // The frame a touch begins is skipped, so a delta spanning the gap between touches is
            // not applied.
            if (InputControlModel.SpinMode != TargetSpinMode || !InputUtil.IsTouch || InputUtil.IsTouchBegan)
            {
                return;
            }

            // Example: a 50 pixel upward move lowers the pitch by 10 degrees; the result is
            // clamped to ±75, and the y and z of that transform are reset to zero.
            var angleX = MathUtil.ClampEulerAngle180(_transformSpinX.localEulerAngles.x) - delta.y * DegreesPerPixel;

            _transformSpinX.localEulerAngles = new Vector3(Mathf.Clamp(angleX, -MaxSpinX, MaxSpinX), 0f, 0f);

            if (ToRotateCharacter && _canRotateCharacter())
            {
                GetComponentInParent<BaseLocalCharacterEntity>().transform.Rotate(0f, delta.x * DegreesPerPixel, 0f);
            }
            else
            {
                _transformSpinY.Rotate(0f, delta.x * DegreesPerPixel, 0f);
            }
        }
    }
}
