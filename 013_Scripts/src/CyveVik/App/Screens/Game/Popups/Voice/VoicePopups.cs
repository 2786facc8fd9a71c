/*
 * Routes voice events from CommunicationSystem to the matching popup. The three incoming events
 * (proposal, invite, invite request) open the yes/no popups for the sender. The three "sent"
 * events open the waiting popups for the other user. The component subscribes in OnEnable and
 * unsubscribes in OnDisable, so the popups react only while it is enabled. Each handler only calls
 * Show with the user id, and the popup itself takes care of its countdown, input and closing.
 */
using UnityEngine;
using CyveVik.App.Screens.Game.Popups.Voice.Decide;
using CyveVik.App.Screens.Game.Popups.Voice.Waiting;
using CyveVik.Core.Systems.Communication;

namespace CyveVik.App.Screens.Game.Popups.Voice
{
    public class VoicePopups : MonoBehaviour
    {
        /// <summary>
        /// The three fields below are the waiting popups, shown after this user has sent a
        /// proposal, invite or request.
        /// </summary>
        [SerializeField] private ProposeSentPopupSubview _proposeSentPopupSubview = default;
        [SerializeField] private InviteSentPopupSubview _inviteSentPopupSubview = default;
        [SerializeField] private RequestInviteSentPopupSubview _requestInviteSentPopupSubview = default;
        
        /// <summary>
        /// The three fields below are the decision popups, shown when another user proposes,
        /// invites or asks for an invite.
        /// </summary>
        [SerializeField] private VoiceProposedPopupSubview _voiceProposedPopupSubview = default;
        [SerializeField] private InvitePopupSubview _invitePopupSubview = default;
        [SerializeField] private InviteRequestedPopupSubview _inviteRequestedPopupSubview = default;

        #region OnEnable/OnDisable
        
        private void OnEnable()
        {
            CommunicationSystem.OnVoiceProposed += VoiceProposedHandler;
            CommunicationSystem.OnInviteToVoice += InviteToVoiceHandler;
            CommunicationSystem.OnInviteToVoiceRequested += InviteToVoiceRequestedHandler;
            
            CommunicationSystem.OnVoiceProposeSent += VoiceProposeSentHandler;
            CommunicationSystem.OnInviteToVoiceSent += InviteToVoiceSentHandler;
            CommunicationSystem.OnRequestInviteToVoiceSent += RequestInviteToVoiceSentHandler;
        }
        
        /// <summary>
        /// Removes exactly the handlers added in OnEnable, so a disabled component keeps no
        /// subscriptions on the static events.
        /// </summary>
        private void OnDisable()
        {
            CommunicationSystem.OnVoiceProposed -= VoiceProposedHandler;
            CommunicationSystem.OnInviteToVoice -= InviteToVoiceHandler;
            CommunicationSystem.OnInviteToVoiceRequested -= InviteToVoiceRequestedHandler;
            
            CommunicationSystem.OnVoiceProposeSent -= VoiceProposeSentHandler;
            CommunicationSystem.OnInviteToVoiceSent -= InviteToVoiceSentHandler;
            CommunicationSystem.OnRequestInviteToVoiceSent -= RequestInviteToVoiceSentHandler;
        }
        #endregion

        #region Handlers
        
        /// <summary>
        /// For example, a proposal from user 5 opens the proposed popup with 5 stored, which then
        /// accepts or rejects for user 5.
        /// </summary>
        private void VoiceProposedHandler(int userId)
        {
            _voiceProposedPopupSubview.Show(userId);
        }
        
        private void InviteToVoiceHandler(int userId)
        {
            _invitePopupSubview.Show(userId);
        }
        
        private void InviteToVoiceRequestedHandler(int userId)
        {
            _inviteRequestedPopupSubview.Show(userId);
        }
        

        /// <summary>
        /// The id is the receiver of this user's proposal; the waiting popup closes only when the
        /// answer for that same id arrives.
        /// </summary>
        private void VoiceProposeSentHandler(int otherUserId)
        {
            _proposeSentPopupSubview.Show(otherUserId);
        }
        
        private void InviteToVoiceSentHandler(int otherUserId)
        {
            _inviteSentPopupSubview.Show(otherUserId);
        }
        
        private void RequestInviteToVoiceSentHandler(int otherUserId)
        {
            _requestInviteSentPopupSubview.Show(otherUserId);
        }
        #endregion
    }
}
