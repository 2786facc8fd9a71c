/*
 * Turns held keys into movement requests: each frame it builds a direction from the character's
 * forward and right, raises a start event once when that direction turns non-zero, then asks to
 * move one frame's step ahead. Releasing the keys, leaving HUD or middle UI mode, or disabling the
 * component raises the stop event once; space asks for a jump.
 */
using System;
using UnityEngine;
using CyveVik.App.Model.InputControl;
using CyveVik.App.Modules.Input;
using CyveVik.App.Modules.Input.Model.Data;
using PrinoNo.ConfigLib.Model;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.App.Modules.Character.Components.My.Moving
{
    using Input = UnityEngine.Input;

    /// <summary>
    /// Moves my character from the keys: it asks to jump, to start and stop moving, and to move to a position
    /// </summary>
    public class Mover : MonoBehaviour
    {
        public event Action OnWantJump = () => { };
        public event Action OnWantStartMoving = () => { };
        public event Action OnWantStopMoving = () => { };
        public event Action<Vector3> OnWantMoveTo = position => { };

        /// <summary>
        /// True between a raised start and its matching stop, so each run of movement yields one
        /// start event and one stop event.
        /// </summary>
        private bool _isMoving;

        private static InputConfigData Config => ConfigModel.GetConfig<InputConfigData>();

        private void Update()
        {
            // Outside HUD or middle UI mode the direction is forced to zero, so keys still held
            // when the mode changes end the movement.
            var direction = InputControlModel.IsHudOrMiddleUiMode ? GetDirection() : Vector3.zero;

            if (InputControlModel.IsHudOrMiddleUiMode && Input.GetKeyDown(KeyCode.Space))
            {
                OnWantJump.Invoke();
            }

            if (direction == Vector3.zero)
            {
                StopMovingIfMoving();
                return;
            }

            if (!_isMoving)
            {
                _isMoving = true;
                OnWantStartMoving.Invoke();
            }

            var speed = InputModule.IsRunningMoveSpeed ? Config._boostedSpeed : Config._moveSpeed;

            // Normalizing keeps diagonals as fast as straight moves: W and D give forward plus
            // right, of length about 1.41, which becomes 1; the step is then scaled by the chosen
            // configured speed and the frame time.
            OnWantMoveTo.Invoke(transform.position + direction.normalized * (speed * Time.deltaTime));
        }

        private void OnDisable()
        {
            StopMovingIfMoving();
        }

        private void StopMovingIfMoving()
        {
            if (_isMoving)
            {
                _isMoving = false;
                OnWantStopMoving.Invoke();
            }
        }

        private Vector3 GetDirection()
        {
            var forward = Axis(KeyCode.W, KeyCode.UpArrow, KeyCode.S, KeyCode.DownArrow);
            var right = Axis(KeyCode.D, KeyCode.RightArrow, KeyCode.A, KeyCode.LeftArrow);

            return forward * transform.forward + right * transform.right;
        }

        private static float Axis(KeyCode positive, KeyCode positiveOther, KeyCode negative, KeyCode negativeOther)
        {
            return (InputUtil.IsAnyKey(positive, positiveOther) ? 1f : 0f) - (InputUtil.IsAnyKey(negative, negativeOther) ? 1f : 0f);
        }
    }
}
