/*
 * Base for the yes/no voice popups that answer another user. Show stores that user's id and fills
 * the name badge. The Yes button or the Y key asks for the microphone before accepting, and the No
 * button or the N key rejects. Either answer passes the stored id to the subclass's AcceptMethod
 * or RejectMethod, then closes the popup.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.App.Screens.Common.Utils;
using CyveVik.Core.Modules.Loadings.Components;

namespace CyveVik.App.Screens.Game.Popups.Voice.Decide
{
    public abstract class BaseDecidePopupSubview : BaseVoicePopupSubview
    {
        [SerializeField] private TextMeshProUGUI _textName = default;
        [SerializeField] private TextMeshProUGUI _textInfo = default;
        [SerializeField] private LoadingHelper _loadingHelper = default;
        
        [SerializeField] private Button _buttonYes = default;
        [SerializeField] private Button _buttonNo = default;
        
        /// <summary>
        /// Set by Show and read only when an answer is sent, so each answer targets the user from
        /// the latest Show.
        /// </summary>
        private int _userId;

        /// <summary>
        /// Supplied by the subclass; it receives the stored user id.
        /// </summary>
        protected abstract Action<int> AcceptMethod { get; }
        protected abstract Action<int> RejectMethod { get; }

        /// <summary>
        /// If the popup is already active, SetActive(true) does not run OnEnable again. A second
        /// Show then swaps the user and badge but keeps the running countdown.
        /// </summary>
        public void Show(int userId)
        {
            _userId = userId;
     
            BadgeUtil.Set(userId, _textName, _textInfo, false, _loadingHelper);
            gameObject.SetActive(true);
        }
        
        #region Processing close actions

        protected override void ProcessKeysInput()
        {
            base.ProcessKeysInput();
            // Y takes the same microphone-gated path as the Yes button; N rejects at once.
            if (Input.GetKeyDown(KeyCode.Y))
            {
                AcceptIfRequestMicrophoneOrReject();
            }
            else if (Input.GetKeyDown(KeyCode.N))
            {
                Reject();
            }
        }
        #endregion

        #region Inited from here
        
        protected override void Awake()
        {
            _buttonYes.onClick.AddListener(AcceptIfRequestMicrophoneOrReject);
            _buttonNo.onClick.AddListener(Reject);
        }
        #endregion
        
        #region Accept/Reject
        
        /// <summary>
        /// Accepting goes through MicrophoneUtil.TryRequest with Accept and Reject as its two
        /// callbacks, so whether the accept or the reject is sent depends on that helper.
        /// </summary>
        private void AcceptIfRequestMicrophoneOrReject()
        {
            MicrophoneUtil.TryRequest(Accept, Reject);
        }
        
        private void Accept()
        {
            AcceptReject(AcceptMethod);
        }
        
        private void Reject()
        {
            AcceptReject(RejectMethod);
        }
        
        /// <summary>
        /// Sends the answer first and closes second, so the subclass method always gets the stored
        /// id.
        /// </summary>
        private void AcceptReject(Action<int> method)
        {
            method.Invoke(_userId);
            Hide();
        }
        #endregion
    }
}
