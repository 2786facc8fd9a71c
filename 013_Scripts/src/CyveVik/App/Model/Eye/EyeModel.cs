/*
 * Holds the current view mode as global state and raises OnModeChanged on each switch; eye mode
 * also records a camera reference and maximum offset.
 */
using System;
using UnityEngine;
using CyveVik.App.Model.Eye.Enumerations;

namespace CyveVik.App.Model.Eye
{
    public static class EyeModel
    {
        public static event Action OnModeChanged = () => { };

        public static Transform CurrentCameraReference { get; private set; }
        public static Vector2 MaxEyeOffset { get; private set; }
        public static EyeMode CurrentMode { get; private set; }

        public static void ChangeToEye(Transform cameraReference, Vector2 maxOffset)
        {
            CurrentCameraReference = cameraReference;
            MaxEyeOffset = maxOffset;
            // Values are stored before the mode changes so listeners see them.
            ChangeMode(EyeMode.Eye);
        }

        public static void ChangeToDrone()
        {
            // Fires even if already in drone mode.
            ChangeMode(EyeMode.Drone);
        }

        public static void ResetMode()
        {
            // Skips the event when already None.
            if (CurrentMode != EyeMode.None)
                ChangeMode(EyeMode.None);
        }

        private static void ChangeMode(EyeMode mode)
        {
            CurrentMode = mode;
            OnModeChanged.Invoke();
        }
    }
}
