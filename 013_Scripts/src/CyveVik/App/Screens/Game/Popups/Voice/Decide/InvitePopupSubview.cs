/*
 * Yes/no popup for an incoming voice invite; it sends the answer through CommunicationSystem's
 * invite accept and reject calls.
 */
using System;
using CyveVik.Core.Systems.Communication;

namespace CyveVik.App.Screens.Game.Popups.Voice.Decide
{
    public class InvitePopupSubview : BaseDecidePopupSubview
    {
        protected override Action<int> AcceptMethod => CommunicationSystem.AcceptInviteToVoice;
        protected override Action<int> RejectMethod => CommunicationSystem.RejectedInviteToVoice;
    }
}
