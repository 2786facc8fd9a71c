using System;
using UnityEngine;
using PrinoNo.AssFramework.Core.Modules;

namespace CyveVik.App.Modules.Input
{
    /// <summary>
    /// The player's pointer and keys as the game reads them: gaze (pointer) position and click, zoom, speed keys
    /// </summary>
    public class InputModule : BaseModule<InputModule>
    {
        public static event Action OnGazeClick = () => { };

        public static bool CanGaze { get; private set; }
        public static Vector3 LastGazePosition { get; private set; }
        public static float DeltaZoom { get; private set; }
        public static bool IsSpeedBoost { get; private set; }
        public static bool IsRunningMoveSpeed { get; private set; }

        private static bool _canRotateWithoutClick;

        public static void ChangeCanRotateWithoutClick(bool canRotateWithoutClick)
        {
            _canRotateWithoutClick = canRotateWithoutClick;
        }

        // FILL: each frame, from the stand-in's Input and InputControlModel's modes: CanGaze while the HUD (or middle)
        // mode lets the world take the pointer, LastGazePosition from the pointer, OnGazeClick on a click (a press and
        // release without drag, or any press while _canRotateWithoutClick), DeltaZoom from the scroll, IsSpeedBoost
        // and IsRunningMoveSpeed while the run key (Shift) is held
    }
}
