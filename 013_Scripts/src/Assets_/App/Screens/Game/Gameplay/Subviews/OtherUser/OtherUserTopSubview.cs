/*
 * Panel about another user. Show stores the user id, picks a voice action from the local and
 * remote voice-chat states, sets the voice tip and button, activates the panel and fills the name
 * badge. The send-message button passes the id to ChatService and hides the panel. The voice
 * button first asks for the microphone through MicrophoneUtil, and its callback performs the
 * stored voice action and hides. While enabled, the panel hides itself when PlayersModel reports
 * that the shown user was removed.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.App.Model.Players;
using CyveVik.App.Screens.Common;
using CyveVik.App.Screens.Common.Utils;
using CyveVik.Core.Model.Users.Interfaces;
using CyveVik.Core.Modules.Loadings.Components;
using CyveVik.Core.Services.Chat;
using CyveVik.Core.Services.Voice;
using CyveVik.Core.Systems.Communication;

namespace CyveVik.App.Screens.Game.Gameplay.Subviews.OtherUser
{
    public class OtherUserTopSubview : BaseTopSubview, IUserIdProvider
    {
        [SerializeField] private LoadingHelper _loadingHelper;
        [SerializeField] private Button _buttonSendMessage;
        [SerializeField] private Button _buttonVoiceChat;
        [SerializeField] private CyveVik.Core.Modules.Localization.Components.Localizers.TextMeshProLocalizer _textVoiceTip;
        [SerializeField] private TextMeshProUGUI _textName;

        private int _userId;
        /// <summary>
        /// Computed once per Show and used at click time, so a change in voice state after Show
        /// does not change which action runs.
        /// </summary>
        private VoiceAction _voiceAction;

        int IUserIdProvider.UserId => _userId;

        public void Show(int userId)
        {
            _userId = userId;
            _voiceAction = DeterminateVoiceAction();

            // RequestInviteToVoice uses the JoinVoiceChat tip; every other action, including
            // ProposeVoice, uses InviteVoiceChat.
            _textVoiceTip.ChangeId(_voiceAction == VoiceAction.RequestInviteToVoice ? "JoinVoiceChat" : "InviteVoiceChat");
            _buttonVoiceChat.gameObject.SetActive(_voiceAction != VoiceAction.None);

            gameObject.SetActive(true);

            BadgeUtil.Set(_userId, _textName, null, false, _loadingHelper);
        }

        protected override void Awake()
        {
            base.Awake();

            _buttonSendMessage.onClick.AddListener(SendMessageClickHandler);
            _buttonVoiceChat.onClick.AddListener(VoiceChatClickHandler);
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            PlayersModel.OnOtherObservedRemoved += OtherObservedRemovedHandler;
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            PlayersModel.OnOtherObservedRemoved -= OtherObservedRemovedHandler;
        }

        /// <summary>
        /// A special voice zone gives None. Both users out of voice chat gives ProposeVoice, only
        /// the local user in gives InviteToVoice, and only the other user in gives
        /// RequestInviteToVoice. Anything else, such as both users in voice chat, gives None.
        /// </summary>
        private VoiceAction DeterminateVoiceAction()
        {
            if (VoiceService.IsInSpecialVoiceZone == true)
            {
                return VoiceAction.None;
            }

            if (VoiceService.IsNotInVoiceChat && Core.Model.Users.UsersModel.IsNotInVoiceChat(_userId))
            {
                return VoiceAction.ProposeVoice;
            }

            if (VoiceService.IsInVoiceChat && Core.Model.Users.UsersModel.IsNotInVoiceChat(_userId))
            {
                return VoiceAction.InviteToVoice;
            }

            if (VoiceService.IsNotInVoiceChat && Core.Model.Users.UsersModel.IsInVoiceChat(_userId))
            {
                return VoiceAction.RequestInviteToVoice;
            }

            return VoiceAction.None;
        }

        private void OtherObservedRemovedHandler(int userId)
        {
            // Only the removal of the user currently shown hides the panel.
            if (_userId == userId)
            {
                Hide();
            }
        }

        private void SendMessageClickHandler()
        {
            ChatService.DispatchWantSendMessage(_userId);

            Hide();
        }

        private void VoiceChatClickHandler()
        {
            // The voice action and Hide run in the callback given to TryRequest, not directly in
            // this handler.
            MicrophoneUtil.TryRequest(ProcessVoiceActionAndHide);
        }

        private void ProcessVoiceActionAndHide()
        {
            switch (_voiceAction)
            {
                case VoiceAction.ProposeVoice: CommunicationSystem.ProposeVoice(_userId); break;
                case VoiceAction.InviteToVoice: CommunicationSystem.InviteToVoice(_userId); break;
                case VoiceAction.RequestInviteToVoice: CommunicationSystem.RequestInviteToVoice(_userId); break;
                case VoiceAction.None: break;
                default: throw new ArgumentOutOfRangeException();
            }

            Hide();
        }

        private enum VoiceAction
        {
            None,
            ProposeVoice,
            InviteToVoice,
            RequestInviteToVoice
        }
    }
}
