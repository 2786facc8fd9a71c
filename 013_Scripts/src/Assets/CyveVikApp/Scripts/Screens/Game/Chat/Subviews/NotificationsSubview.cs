/*
 * Wires the chat's show/hide button to OnWantShowHideChat and shows one incoming message as a
 * notification. It listens to ChatService from Awake until OnDestroy. Each new message may replace
 * the notification, and selecting the notified channel hides it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.App.Screens.Game.Chat.Components;
using CyveVik.Core.Model.Settings;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Services.Chat;
using CyveVik.Core.Services.Chat.Model.Data;
using CyveVik.Core.Services.Chat.Model.Data.Messages;

namespace CyveVik.App.Screens.Game.Chat.Subviews
{
    /// <summary>
    /// The show/hide button of the chat, and the last message that came in a channel other than the selected one
    /// (a private one before the others) until that channel is selected, while the chat notifications setting is on
    /// </summary>
    public class NotificationsSubview : MonoBehaviour
    {
        public event Action OnWantShowHideChat = delegate {};

        [SerializeField] private Button _buttonShowHideChat;
        [SerializeField] private MessageItem _messageItemNotification;

        /// <summary>
        /// The channel of the shown notification; null while it is hidden.
        /// </summary>
        private VisibleChannelData _notifiedChannel;

        private void Awake()
        {
            _buttonShowHideChat.onClick.AddListener(() => OnWantShowHideChat.Invoke());

            HideNotification();

            // These events are static on ChatService, so the handlers are removed again in
            // OnDestroy.
            ChatService.OnVisibleMessageAdded += MessageAddedHandler;
            ChatService.OnSelectedChannelChanged += SelectedChannelChangedHandler;
        }

        private void OnDestroy()
        {
            ChatService.OnVisibleMessageAdded -= MessageAddedHandler;
            ChatService.OnSelectedChannelChanged -= SelectedChannelChangedHandler;
        }

        private void MessageAddedHandler(VisibleChannelData channel, VisibleMessageData message)
        {
            // A message is skipped when notifications are off, when it lands in the selected
            // channel or when the current user sent it.
            var isToNotify = SettingsModel.ShowChatNotifications && channel != ChatService.GetSelectedChannel()
                && !UsersModel.IsSenderCurrentUser(message);
            // A public message cannot replace a shown private notification. A private message can
            // replace any notification, and a public one can replace a public one or none.
            var isOverPrivate = _notifiedChannel != null && !_notifiedChannel.IsPublic && channel.IsPublic;

            if (isToNotify && !isOverPrivate)
            {
                _notifiedChannel = channel;
                _messageItemNotification.gameObject.SetActive(true);
                _messageItemNotification.Set(message);
            }
        }

        private void SelectedChannelChangedHandler()
        {
            // Any other channel change leaves the notification on screen.
            if (_notifiedChannel == ChatService.GetSelectedChannel())
            {
                HideNotification();
            }
        }

        private void HideNotification()
        {
            _notifiedChannel = null;
            _messageItemNotification.gameObject.SetActive(false);
        }
    }
}
