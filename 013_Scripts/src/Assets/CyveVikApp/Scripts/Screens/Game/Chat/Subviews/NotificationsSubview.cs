using System;
using UnityEngine;
using UnityEngine.UI;

namespace CyveVik.App.Screens.Game.Chat.Subviews
{
    public class NotificationsSubview : MonoBehaviour
    {
        public event Action OnWantShowHideChat = delegate {};

        [SerializeField] private Button _buttonShowHideChat;

        private void Awake()
        {
            _buttonShowHideChat.onClick.AddListener(() => OnWantShowHideChat.Invoke());

            // FILL: notify of the messages that arrive (ChatService.OnVisibleMessageAdded) in channels other than the
            // shown one, a private one above all, until the chat shows them
        }
    }
}
