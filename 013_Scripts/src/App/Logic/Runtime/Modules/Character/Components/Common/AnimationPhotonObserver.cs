/*
 * Syncs two animator integers over Photon. ProcessSend writes PlayerState and ActionState, and
 * ProcessReceive stores them. Each ProcessFrame then applies the stored values to the animator of
 * a copy that is not IsMine.
 */
using Photon.Pun;
using UnityEngine;
using CyveVik.App.Constants;
using CyveVik.Core.Services.Network.Components;

namespace CyveVik.App.Modules.Character.Components.Common
{
    /// <summary>
    /// Streams the animation state of my character's avatar (its animator) to the others' copies
    /// </summary>
    public class AnimationPhotonObserver : BasePhotonObserver
    {
        public Animator _animator;

        private bool _wasReceived;
        private int _playerState;
        private int _actionState;

        protected override void ProcessSend(PhotonStream stream, PhotonMessageInfo info)
        {
            // With no animator, zeros are sent, so the stream still holds two values in the order
            // ProcessReceive reads them.
            stream.SendNext(_animator != null ? _animator.GetInteger(AnimationParameters.PlayerStateId) : 0);
            stream.SendNext(_animator != null ? _animator.GetInteger(AnimationParameters.ActionStateId) : 0);
        }

        protected override void ProcessReceive(PhotonStream stream, PhotonMessageInfo info)
        {
            _playerState = (int) stream.ReceiveNext();
            _actionState = (int) stream.ReceiveNext();
            _wasReceived = true;
        }

        protected override void ProcessFrame()
        {
            // The states are applied only when IsPhotonViewBind, not IsMine, something has been
            // received and an animator is set.
            if (IsPhotonViewBind && !IsMine && _wasReceived && _animator != null)
            {
                _animator.SetInteger(AnimationParameters.PlayerStateId, _playerState);
                _animator.SetInteger(AnimationParameters.ActionStateId, _actionState);
            }
        }
    }
}
