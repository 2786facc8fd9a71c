/*
 * Waiting popup for a sent voice proposal. While the popup is active, it listens for the proposal
 * being accepted or rejected and closes on either answer from the proposed-to user.
 */
using CyveVik.Core.Systems.Communication;

namespace CyveVik.App.Screens.Game.Popups.Voice.Waiting
{
    public class ProposeSentPopupSubview : BaseWaitingPopupSubview
    {
        #region OnEnable/OnDisable
        
        protected override void OnEnable()
        {
            base.OnEnable();
            
            CommunicationSystem.OnVoiceProposeAccepted += HandleAccepted;
            CommunicationSystem.OnVoiceProposeRejected += HandleRejected;
        }
        
        /// <summary>
        /// Unsubscribes when hidden, so a late answer can't act on a closed popup.
        /// </summary>
        protected override void OnDisable()
        {
            base.OnDisable();
            
            CommunicationSystem.OnVoiceProposeAccepted -= HandleAccepted;
            CommunicationSystem.OnVoiceProposeRejected -= HandleRejected;
        }
        #endregion
    }
}
