/*
 * Sign-up step that collects name, position and company, and only the name has to pass validation.
 * The values are sent to AuthService as a UserInfoDataBuilder under a loading overlay. Success
 * moves to the profile photo screen; failure hides the loading and shows the try-again popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using static CyveVik.App.Screens.Common.Popups.BasicPopups;
using CyveVik.App.Screens.Common.Utils;
using CyveVik.App.Screens.Launching.Profile;
using CyveVik.Core.Services.Auth;
using CyveVik.Core.Services.Auth.Data;

namespace CyveVik.App.Screens.Launching.SignUp
{
    public class SignUpUserInfoScreen : BaseLaunchingScreen
    {
        [SerializeField] private Button _buttonBack;
        [SerializeField] private Button _buttonNext;
        [SerializeField] private Button _buttonNextNavigator;
        [SerializeField] private TMP_InputField _inputFieldName;
        [SerializeField] private TMP_InputField _inputFieldPosition;
        [SerializeField] private TMP_InputField _inputFieldCompany;

        private void Awake()
        {
            // Back leads to the confirm-email screen, not to the email/password screen.
            _buttonBack.onClick.AddListener(Go<SignUpConfirmEmailScreen>);
            _buttonNext.onClick.AddListener(HandleNext);
            _buttonNextNavigator.onClick.AddListener(HandleNext);
        }

        private void HandleNext()
        {
            if(ScreensUtil.ValidateName(_inputFieldName))
            {
                var userData = GetUserInfoDataBuilder();

                Loading.ShowMinimal(3f);
                // Both callbacks hide the loading overlay that was shown just before this call.
                AuthService.UpdateUserInfo(userData, HandleSuccess, HandleFail);
            }
        }

        private UserInfoDataBuilder GetUserInfoDataBuilder()
        {
            var userData = new UserInfoDataBuilder();
            userData.SetFirstName(_inputFieldName.text);
            // Company and position are passed exactly as typed, even when empty, because only the
            // name is validated.
            userData.SetCompanyName(_inputFieldCompany.text);
            userData.SetPosition(_inputFieldPosition.text);
            return userData;
        }

        private void HandleSuccess()
        {
            Loading.Hide();
            Go<ProfilePhotoScreen>();
        }

        private static void HandleFail(Exception exception)
        {
            Loading.Hide();
            ShowTryAgainPopup();
        }
    }
}
