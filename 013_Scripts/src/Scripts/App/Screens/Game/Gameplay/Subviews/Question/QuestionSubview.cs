/*
 * Lets the user type a question and post it as a visible text message to the current room chat
 * channel. Each enable clears the field and asks for focus on it, and pressing send always closes
 * the panel.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.App.Screens.Common;
using CyveVik.Core.Services.Chat;
using CyveVik.Core.Services.Chat.Model.Data.Messages;
using PrinoNo.UILib.Utils;

namespace CyveVik.App.Screens.Game.Gameplay.Subviews.Question
{
    public class QuestionSubview : BaseTopSubview
    {
        [SerializeField] private TMP_InputField _inputFieldQuestion;
        [SerializeField] private Button _buttonSend;
        
        
        //========================= INITIALIZATION ============================//
        
        protected override void Awake()
        {
            base.Awake();
            _buttonSend.onClick.AddListener(SendClickHandler);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            _inputFieldQuestion.text = string.Empty;
            UiUtil.SelectAfterFramesIfNotMobile(_inputFieldQuestion, this, 3);
        }
        
        //========================= HANDLERS ============================//
        
        private void SendClickHandler()
        {
            var message = _inputFieldQuestion.text;
            // Whitespace-only input is not sent, but a message that passes the check is sent
            // untrimmed, with its spaces.
            if (message.Trim().Length > 0)
            {
                var channel = ChatService.GetRoomChannelIfPresent();
                // With no room channel the message is dropped without notice, and the panel still
                // closes below.
                if (channel != null)
                {
                    ChatService.SendVisible(channel, new TextVisibleData
                    {
                        Text = message
                    }, true, true);
                }
            }
            // Runs on every send click, including empty input and a missing channel.
            gameObject.SetActive(false);
        }
    }
}
