/*
 * Badge step of the preparing flow. Each time the screen is enabled, it fills name, position and
 * company from SharedModel.StartEventObject and loads the user photo if there is a URL. Done and
 * Next both validate the name and the privacy-policy toggle. They then store the trimmed values
 * and the photo URL in UsersModel and open the dressing room.
 */
using UnityEngine;
using UnityEngine.UI;
using CyveVik.App.Screens.Common.Utils;
using CyveVik.App.Screens.Preparing.DressingRoom;
using CyveVik.Core.Model.Shared;
using CyveVik.Core.Model.Shared.Data;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Modules.Loadings.Components;
using TMPro;

namespace CyveVik.App.Screens.Preparing.Badge
{
    public class BadgeScreen : BasePreparingScreen
    {
        [SerializeField] private Button _buttonDone;
        [SerializeField] private Button _buttonNext;
        [SerializeField] private TMP_InputField _inputName;
        [SerializeField] private TMP_InputField _inputPosition;
        [SerializeField] private TMP_InputField _inputCompany;
        [SerializeField] private Toggle _togglePolicy;
        [SerializeField] private LoadingHelper _loadingHelper;

        /// <summary>
        /// This is read through on each use, so every access sees SharedModel's current object.
        /// </summary>
        private static StartEventObject StartEventObject => SharedModel.StartEventObject;

        protected void OnEnable()
        {
            // Refilling on enable throws away any edits made before the screen was last hidden.
            UpdateBadge();
        }

        protected override void Awake()
        {
            base.Awake();
            
            InitHandlers();
        }

        private void InitHandlers()
        {
            _buttonDone.onClick.AddListener(TryHandleBadge);
            _buttonNext.onClick.AddListener(TryHandleBadge);
        }

        private void UpdateBadge()
        {
            UpdatePhoto();
            UpdateBadgeInfo();
        }

        private void UpdatePhoto()
        {
            if(!string.IsNullOrEmpty(StartEventObject._userPhotoUrl))
            {
                // The LoadingHelper key is the user id with a "u" prefix. With no photo URL, the
                // helper is left showing whatever it had.
                _loadingHelper.Set("u" + StartEventObject._userId, StartEventObject._userPhotoUrl);
            }
        }

        private void UpdateBadgeInfo()
        {
            _inputName.text = StartEventObject._userName;
            _inputPosition.text = StartEventObject._userPosition;
            _inputCompany.text = StartEventObject._userCompany;
        }

        private void TryHandleBadge()
        {
            if(ScreensUtil.ValidateName(_inputName) && ScreensUtil.ValidatePrivacyPolicy(_togglePolicy))
            {
                GoNext();
            }
        }

        private void GoNext()
        {
            // Trimming happens only here, so the stored values lose surrounding spaces while the
            // fields keep them.
            var userName = _inputName.text.Trim();
            var userCompany = _inputCompany.text.Trim();
            var userPosition = _inputPosition.text.Trim();
            UsersModel.PrepareCurrent(userName, userPosition, userCompany, StartEventObject._userPhotoUrl);
            Go<DressingRoomScreen>();
        }
    }
}
