/*
 * Yes/no popup for an incoming voice proposal; it answers through CommunicationSystem's accept and
 * reject calls for proposals.
 */
using System;
using CyveVik.Core.Systems.Communication;

namespace CyveVik.App.Screens.Game.Popups.Voice.Decide
{
    public class VoiceProposedPopupSubview : BaseDecidePopupSubview
    {
        protected override Action<int> AcceptMethod => CommunicationSystem.AcceptVoicePropose;
        protected override Action<int> RejectMethod => CommunicationSystem.RejectedVoicePropose;
    }
}
