/*
 * Switches the chat panels in response to events from its subviews and from ChatService. The
 * notifications panel is kept separate from the four panels collected in Awake. Most transitions
 * first hide those four through HideSubviews and then turn one back on, so only the chosen panel,
 * or the messages panel with the send panel, stays visible. Handlers are attached in OnEnable and
 * detached in OnDisable, including the static ChatService event, so a disabled screen stops
 * reacting. A send-message request for a user selects that user's private channel and opens the
 * messages panel with the send panel.
 */
using System.Collections.Generic;
using UnityEngine;
using CyveVik.App.Model.InputControl;
using CyveVik.App.Screens.Game.Chat.Subviews;
using CyveVik.Core.Services.Chat;
using CyveVik.Core.Services.Chat.Model.Data;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.App.Screens.Game.Chat
{
    public class ChatScreen : BaseGameScreen
    {
        [SerializeField] private NotificationsSubview _notificationsSubview;
        [SerializeField] private ChannelsSubview _channelsSubview;
        [SerializeField] private MessagesSubview _messagesSubview;
        [SerializeField] private SendMessageSubview _sendMessageSubview;
        [SerializeField] private CreateChannelSubview _createChannelSubview;

        /// <summary>
        /// Panels switched off together by HideSubviews; the notifications subview is not in this
        /// list, so no transition here turns it off.
        /// </summary>
        private List<GameObject> _chatSubviews;

        protected void Awake()
        {
            // Awake runs before the first OnEnable in Unity, so the list exists before any
            // subscribed handler can call HideSubviews.
            _chatSubviews = new List<GameObject> { _channelsSubview.gameObject, _messagesSubview.gameObject, _sendMessageSubview.gameObject, _createChannelSubview.gameObject };
        }

        protected void OnEnable()
        {
            AddHandlers();
        }

        private void OnDisable()
        {
            RemoveHandlers();
        }

        private void AddHandlers()
        {
            _notificationsSubview.OnWantShowHideChat += ShowHideChatHandler;
            _messagesSubview.OnWantSendSubview += WantSendSubviewHandler;
            _messagesSubview.OnWantChannelsSubview += WantChannelsSubviewHandler;
            _messagesSubview.OnHide += MessagesSubviewHideHandler;
            _channelsSubview.OnWantCreateChannelSubview += WantCreateChannelSubviewHandler;
            _channelsSubview.OnHide += ChannelsSubviewHideHandler;
            _createChannelSubview.OnHide += CreateChannelSubviewHideHandler;
            ChatService.OnWantSendMessage += WantSendMessageHandler;
        }

        private void RemoveHandlers()
        {
            _notificationsSubview.OnWantShowHideChat -= ShowHideChatHandler;
            _messagesSubview.OnWantSendSubview -= WantSendSubviewHandler;
            _messagesSubview.OnWantChannelsSubview -= WantChannelsSubviewHandler;
            _messagesSubview.OnHide -= MessagesSubviewHideHandler;
            _channelsSubview.OnWantCreateChannelSubview -= WantCreateChannelSubviewHandler;
            _channelsSubview.OnHide -= ChannelsSubviewHideHandler;
            _createChannelSubview.OnHide -= CreateChannelSubviewHideHandler;
            ChatService.OnWantSendMessage -= WantSendMessageHandler;
        }

        /// <summary>
        /// In HUD UI mode the toggle opens the messages panel without the send panel; otherwise it
        /// hides all four collected panels.
        /// </summary>
        private void ShowHideChatHandler()
        {
            if (InputControlModel.IsHudUiMode)
            {
                ShowMessagesSubview();
            }
            else
            {
                HideSubviews();
            }
        }

        private void WantSendSubviewHandler()
        {
            _sendMessageSubview.gameObject.ChangeStateIfNeed(true);
        }

        private void WantChannelsSubviewHandler()
        {
            HideSubviews();

            _channelsSubview.gameObject.ChangeStateIfNeed(true);
        }

        private void MessagesSubviewHideHandler()
        {
            _sendMessageSubview.gameObject.ChangeStateIfNeed(false);
        }

        private void WantCreateChannelSubviewHandler()
        {
            HideSubviews();

            _createChannelSubview.gameObject.ChangeStateIfNeed(true);
        }

        private void ChannelsSubviewHideHandler()
        {
            ShowMessagesSubview();
        }

        private void CreateChannelSubviewHideHandler()
        {
            HideSubviews();

            _channelsSubview.gameObject.ChangeStateIfNeed(true);
        }

        /// <summary>
        /// The user id comes from ChatService.OnWantSendMessage. The channel is selected before the
        /// panel is shown, so the messages panel opens on that user's private channel with the send
        /// panel active.
        /// </summary>
        private void WantSendMessageHandler(int userId)
        {
            SelectChannelFor(userId);

            ShowMessagesSubview(true);
        }

        /// <summary>
        /// The send panel is in the hidden list too, so after HideSubviews it is set on or off
        /// again explicitly from showSend.
        /// </summary>
        private void ShowMessagesSubview(bool showSend = false)
        {
            HideSubviews();

            _messagesSubview.gameObject.ChangeStateIfNeed(true);
            _sendMessageSubview.gameObject.ChangeStateIfNeed(showSend);
        }

        private void HideSubviews()
        {
            _chatSubviews.SetState(false);
        }

        /// <summary>
        /// Looks up the private channel for userId, adds it to the visible channels if it is not
        /// there yet, and only then selects it.
        /// </summary>
        private static void SelectChannelFor(int userId)
        {
            var visibleChannel = ChatService.GetVisibleChannelForPrivateWith(userId);

            ChatService.AddVisibleChannelForPrivateIfNotYet(visibleChannel);
            ChatService.SelectChannel(visibleChannel);
        }
    }
}
