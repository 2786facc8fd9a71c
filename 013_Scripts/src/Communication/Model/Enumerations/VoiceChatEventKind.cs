/*
 * Names voice chat events: propose, invite and request-invite each come with accepted and rejected
 * outcomes, plus a join-room command.
 */
namespace CyveVik.Core.Systems.Communication.Model.Enumerations
{
    public enum VoiceChatEventKind
    {
        Propose,
        ProposeAccepted,
        ProposeRejected,
        
        Invite,
        InviteAccepted,
        InviteRejected,
        
        RequestInvite,
        RequestInviteAccepted,
        RequestInviteRejected,
        
        JoinRoomCommand,
    }
}
