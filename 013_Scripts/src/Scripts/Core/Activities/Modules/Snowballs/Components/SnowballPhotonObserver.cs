/*
 * Mirrors the local player's snowballs to other clients over Photon. The owner writes each
 * snowball's active flags and position; remote copies read them and move toward the received
 * position every frame. The list is written and read in the same order, so both sides need the
 * same snowballs in the same order. When the view unbinds, every snowball is hidden.
 */
using CyveVik.Core.Services.Network.Components;
using CyveVik.Activities.Modules.Snowballs.Model.Data;
using System.Collections.Generic;
using System;
using Photon.Pun;
using PrinoNo.CoreLib.Utils.UnityBased;
using UnityEngine;

namespace CyveVik.Activities.Modules.Snowballs.Components
{
    public class SnowballPhotonObserver: BasePhotonObserver
    {
        #region Inspector

        [Header("Support")]
        [SerializeField] private float _smoothingTime = 0.1f;
        [SerializeField] private List<Snowball> _snowballs = default;

        #endregion

        #region Service methods

        protected override void ProcessSend(PhotonStream stream, PhotonMessageInfo info)
        {
            _snowballs.ForEach(s => s.Send(stream));
        }

        protected override void ProcessReceive(PhotonStream stream, PhotonMessageInfo info)
        {
            _snowballs.ForEach(s => s.Receive(stream));
        }

        protected override void ProcessFrame()
        {
            // Only remote copies interpolate; the owner's snowballs are moved by local code.
            if (IsPhotonViewBind && !IsMine)
            {
                // With the default 0.1 s smoothing and 0.02 s frames the factor is 0.2, so each
                // frame covers a fifth of the gap measured at receipt and the ball arrives in
                // about five frames.
                var timeFactor = Time.deltaTime / _smoothingTime;

                _snowballs.ForEach(s => s.ProcessFrame(timeFactor));
            }
        }

        protected override void HandlePhotonViewUnbind()
        {
            _snowballs.ForEach(s => s.Hide());
        }
        #endregion

        #region Entities

        [Serializable]
        private class Snowball: BaseSnowball
        {
            private bool _isMainActive;
            private bool _isHitEffectActive;
            private Vector3 _position;
            private float _distance;

            private bool IsAnyActive => _isMainActive || _isHitEffectActive;

            public void Send(PhotonStream stream)
            {
                // The assignments also cache the sent flags, so IsAnyActive just below reflects
                // what was just sent.
                stream.SendNext(_isMainActive = _gameObject.activeSelf);
                stream.SendNext(_isHitEffectActive = _gameObjectHitEffect.activeSelf);
                // Inactive snowballs send a zero vector, which remote copies never move toward
                // because ProcessFrame skips them.
                stream.SendNext(IsAnyActive ? _transform.position : Vector3.zero);
            }

            public void Receive(PhotonStream stream)
            {
                _isMainActive = (bool) stream.ReceiveNext();
                _isHitEffectActive = (bool) stream.ReceiveNext();

                // Read order must match Send: two bools, then the position.
                _position = (Vector3) stream.ReceiveNext();
                // The gap is fixed at receipt, so the per-frame step stays the same until the next
                // update.
                _distance = Vector3.Distance(_transform.position, _position);
            }

            public void ProcessFrame(float timeFactor)
            {
                _gameObject.ChangeStateIfNeed(_isMainActive);
                _gameObjectHitEffect.ChangeStateIfNeed(_isHitEffectActive);

                if (IsAnyActive)
                {
                    _transform.position = Vector3.MoveTowards(_transform.position, _position, _distance * timeFactor);
                }
            }
        }
        #endregion
    }
}
