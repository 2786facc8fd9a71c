/*
 * Waiting popup for a sent request to be invited to voice. While the popup is enabled, it listens
 * for that request's accept and reject events and closes on either one from the asked user.
 */
using CyveVik.Core.Systems.Communication;

namespace CyveVik.App.Screens.Game.Popups.Voice.Waiting
{
    public class RequestInviteSentPopupSubview : BaseWaitingPopupSubview
    {
        #region OnEnable/OnDisable
        
        protected override void OnEnable()
        {
            base.OnEnable();
            
            CommunicationSystem.OnRequestInviteVoiceAccepted += HandleAccepted;
            CommunicationSystem.OnRequestInviteVoiceRejected += HandleRejected;
        }
        
        /// <summary>
        /// Detaches both handlers so the static events do not keep calling a hidden popup.
        /// </summary>
        protected override void OnDisable()
        {
            base.OnDisable();
            
            CommunicationSystem.OnRequestInviteVoiceAccepted -= HandleAccepted;
            CommunicationSystem.OnRequestInviteVoiceRejected -= HandleRejected;
        }
        #endregion
    }
}
