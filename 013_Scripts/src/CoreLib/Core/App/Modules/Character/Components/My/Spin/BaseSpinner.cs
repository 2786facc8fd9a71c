using System;
using UnityEngine;
using CyveVik.App.Model.InputControl.Enumerations;

namespace CyveVik.App.Modules.Character.Components.My.Spin
{
    /// <summary>
    /// Turns a part of my character (head, hand) with the pointer while the input's spin mode is its own
    /// </summary>
    public abstract class BaseSpinner : MonoBehaviour
    {
        private Func<bool> _canRotateCharacter = () => true;

        protected abstract SpinMode TargetSpinMode { get; }
        protected abstract bool ToRotateCharacter { get; }

        public void Init(Func<bool> canRotateCharacter)
        {
            _canRotateCharacter = canRotateCharacter;
        }

        // FILL: each frame while InputControlModel.SpinMode is TargetSpinMode, turn the spun part by the pointer's
        // move (InputModule), and the character itself when ToRotateCharacter and _canRotateCharacter() allow it
    }
}
