/*
 * Waiting popup for a sent voice invite. While the popup is enabled, it listens for the invite
 * being accepted or rejected and closes on either answer from the invited user.
 */
using CyveVik.Core.Systems.Communication;

namespace CyveVik.App.Screens.Game.Popups.Voice.Waiting
{
    public class InviteSentPopupSubview : BaseWaitingPopupSubview
    {
        #region OnEnable/OnDisable
        
        protected override void OnEnable()
        {
            // The base call starts the countdown; the subscriptions after it make an answer able
            // to close the popup early.
            base.OnEnable();
            
            CommunicationSystem.OnInviteToVoiceAccepted += HandleAccepted;
            CommunicationSystem.OnInviteToVoiceRejected += HandleRejected;
        }
        
        protected override void OnDisable()
        {
            base.OnDisable();
            
            CommunicationSystem.OnInviteToVoiceAccepted -= HandleAccepted;
            CommunicationSystem.OnInviteToVoiceRejected -= HandleRejected;
        }
        #endregion
    }
}
