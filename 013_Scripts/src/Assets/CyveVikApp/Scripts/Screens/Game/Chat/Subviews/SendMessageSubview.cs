/*
 * Sends the input field's text as a text message to the chat's selected channel when Send is
 * clicked. The field is cleared on enable and after each send.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.Core.Services.Chat;
using CyveVik.Core.Services.Chat.Model.Data.Messages;

namespace CyveVik.App.Screens.Game.Chat.Subviews
{
    /// <summary>
    /// Sends the typed text to the selected channel; an empty text is not sent
    /// </summary>
    public class SendMessageSubview : MonoBehaviour
    {
        [SerializeField] private TMP_InputField _inputFieldMessage;
        [SerializeField] private Button _buttonSend;

        private void Awake()
        {
            _buttonSend.onClick.AddListener(SendClickHandler);
        }

        private void OnEnable()
        {
            _inputFieldMessage.text = string.Empty;
        }

        private void SendClickHandler()
        {
            var message = _inputFieldMessage.text;
            var channel = ChatService.GetSelectedChannel();

            // Whitespace-only text, or no selected channel, sends nothing and keeps the text in
            // the field; text that is sent goes untrimmed.
            if (message.Trim().Length > 0 && channel != null)
            {
                ChatService.SendVisible(channel, new TextVisibleData {Text = message});
                _inputFieldMessage.text = string.Empty;
            }
        }
    }
}
