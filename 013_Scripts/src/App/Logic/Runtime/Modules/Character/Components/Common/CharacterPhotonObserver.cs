using Photon.Pun;
using CyveVik.Core.Services.Network.Components;

namespace CyveVik.App.Modules.Character.Components.Common
{
    /// <summary>
    /// Streams the pose of my local character to its network copy on the others, and applies what it receives to the
    /// other player's local character
    /// </summary>
    public class CharacterPhotonObserver : BasePhotonObserver
    {
        public void ResetReceivingStarted()
        {
            // FILL: forget what was received before, so that the next pose received is applied at once (no smoothing
            // from the pose of the character's previous binding)
        }

        protected override void ProcessSend(PhotonStream stream, PhotonMessageInfo info)
        {
            // FILL: send my character's position and rotation
        }

        protected override void ProcessReceive(PhotonStream stream, PhotonMessageInfo info)
        {
            // FILL: receive the other character's position and rotation as the target pose
        }

        protected override void ProcessFrame()
        {
            // FILL: on the others' copies, move the character toward the target pose received
        }
    }
}
