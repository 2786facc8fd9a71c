/*
 * Yes/no popup for an incoming request to be invited to voice; it answers through
 * CommunicationSystem's request-invite accept and reject calls.
 */
using System;
using CyveVik.Core.Systems.Communication;

namespace CyveVik.App.Screens.Game.Popups.Voice.Decide
{
    public class InviteRequestedPopupSubview : BaseDecidePopupSubview
    {
        protected override Action<int> AcceptMethod => CommunicationSystem.AcceptRequestInviteToVoice;
        protected override Action<int> RejectMethod => CommunicationSystem.RejectedRequestInviteToVoice;
    }
}
