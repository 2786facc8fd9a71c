/*
 * Every frame, reads Unity's mouse and keyboard into static properties for other code and raises
 * OnGazeClick. A press stores the pointer position. In rotate-without-click mode the press itself
 * counts as a click; otherwise a release counts only if the pointer moved at most MaxClickDrag
 * from the press. Clicks, like zoom, count only while CanGaze is true.
 */
using System;
using UnityEngine;
using CyveVik.App.Model.InputControl;
using PrinoNo.AssFramework.Core.Modules;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.App.Modules.Input
{
    /// <summary>
    /// The player's pointer and keys as the game reads them: gaze (pointer) position and click, zoom, speed keys
    /// </summary>
    public class InputModule : BaseModule<InputModule>
    {
        /// <summary>
        /// Maximum pointer movement in screen pixels between press and release. A 12 px drag is not
        /// a click.
        /// </summary>
        private const float MaxClickDrag = 10f;

        /// <summary>
        /// Starts with an empty delegate so that Invoke never meets a null event.
        /// </summary>
        public static event Action OnGazeClick = () => { };

        public static bool CanGaze { get; private set; }
        public static Vector3 LastGazePosition { get; private set; }
        public static float DeltaZoom { get; private set; }
        public static bool IsSpeedBoost { get; private set; }
        public static bool IsRunningMoveSpeed { get; private set; }

        private static bool _canRotateWithoutClick;
        private static Vector3 _pressPosition;

        public static void ChangeCanRotateWithoutClick(bool canRotateWithoutClick)
        {
            _canRotateWithoutClick = canRotateWithoutClick;
        }

        private void Update()
        {
            CanGaze = InputControlModel.IsHudOrMiddleUiMode;
            LastGazePosition = UnityEngine.Input.mousePosition;
            DeltaZoom = CanGaze ? UnityEngine.Input.mouseScrollDelta.y : 0f;
            // Both flags come from the same Shift state.
            IsSpeedBoost = IsRunningMoveSpeed = InputUtil.IsAnyKey(KeyCode.LeftShift, KeyCode.RightShift);

            ProcessGazeClick();
        }

        private static void ProcessGazeClick()
        {
            if (UnityEngine.Input.GetMouseButtonDown(0))
            {
                _pressPosition = LastGazePosition;
            }

            var isClick = _canRotateWithoutClick
                ? UnityEngine.Input.GetMouseButtonDown(0)
                : UnityEngine.Input.GetMouseButtonUp(0) && (LastGazePosition - _pressPosition).magnitude <= MaxClickDrag;

            if (CanGaze && isClick)
            {
                OnGazeClick.Invoke();
            }
        }
    }
}
