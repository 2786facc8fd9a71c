using Photon.Pun;
using UnityEngine;
using CyveVik.Core.Services.Network.Components;

namespace CyveVik.App.Modules.Character.Components.Common
{
    /// <summary>
    /// Streams the animation state of my character's avatar (its animator) to the others' copies
    /// </summary>
    public class AnimationPhotonObserver : BasePhotonObserver
    {
        public Animator _animator;

        protected override void ProcessSend(PhotonStream stream, PhotonMessageInfo info)
        {
            // FILL: send the animator's state parameters (AnimationParameters.PlayerStateId, ActionStateId)
        }

        protected override void ProcessReceive(PhotonStream stream, PhotonMessageInfo info)
        {
            // FILL: set the received state parameters on the animator, once the avatar is loaded (_animator set)
        }

        protected override void ProcessFrame()
        {
        }
    }
}
