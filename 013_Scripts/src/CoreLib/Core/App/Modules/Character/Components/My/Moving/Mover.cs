using System;
using UnityEngine;

namespace CyveVik.App.Modules.Character.Components.My.Moving
{
    /// <summary>
    /// Moves my character from the keys: it asks to jump, to start and stop moving, and to move to a position
    /// </summary>
    public class Mover : MonoBehaviour
    {
        public event Action OnWantJump = () => { };
        public event Action OnWantStartMoving = () => { };
        public event Action OnWantStopMoving = () => { };
        public event Action<Vector3> OnWantMoveTo = position => { };

        // FILL: each frame, from the keys (InputModule, InputControlModel.IsHudOrMiddleUiMode): Space asks to jump;
        // moving keys ask to start moving and to move to the next position (the character's forward/right at the
        // walking or running speed of InputConfigData), their release asks to stop moving
    }
}
