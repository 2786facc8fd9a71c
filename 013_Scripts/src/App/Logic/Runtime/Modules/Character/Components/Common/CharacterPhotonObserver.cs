/*
 * Syncs this object's position and rotation over Photon. ProcessSend writes the pose and
 * ProcessReceive stores it. A copy that is not IsMine snaps to the first pose it receives, then
 * glides toward each new position on ProcessFrame while taking the rotation at once.
 */
using Photon.Pun;
using UnityEngine;
using CyveVik.Core.Services.Network.Components;

namespace CyveVik.App.Modules.Character.Components.Common
{
    /// <summary>
    /// Streams the pose of my local character to its network copy on the others, and applies what it receives to the
    /// other player's local character
    /// </summary>
    public class CharacterPhotonObserver : BasePhotonObserver
    {
        private const float SmoothingTime = 0.1f;

        private bool _wasReceived;
        private Vector3 _position;
        private Quaternion _rotation;
        private float _distance;

        /// <summary>
        /// Makes the next received pose snap again instead of gliding.
        /// </summary>
        public void ResetReceivingStarted()
        {
            _wasReceived = false;
        }

        protected override void ProcessSend(PhotonStream stream, PhotonMessageInfo info)
        {
            stream.SendNext(transform.position);
            stream.SendNext(transform.eulerAngles);
        }

        protected override void ProcessReceive(PhotonStream stream, PhotonMessageInfo info)
        {
            _position = (Vector3) stream.ReceiveNext();
            _rotation = Quaternion.Euler((Vector3) stream.ReceiveNext());
            // The gap is measured when a pose arrives, which sets a glide speed that closes it in
            // SmoothingTime seconds.
            _distance = Vector3.Distance(transform.position, _position);

            if (!_wasReceived)
            {
                _wasReceived = true;
                transform.SetPositionAndRotation(_position, _rotation);
            }
        }

        protected override void ProcessFrame()
        {
            if (IsPhotonViewBind && !IsMine && _wasReceived)
            {
                // For example, a 2-unit gap moves at 20 units a second, so it closes in about 0.1
                // seconds.
                transform.position = Vector3.MoveTowards(transform.position, _position, _distance * Time.deltaTime / SmoothingTime);
                transform.rotation = _rotation;
            }
        }
    }
}
