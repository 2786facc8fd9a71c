/*
 * First sign-up step: it collects an email and password and can fill in a generated password. On
 * Next it validates the email, the password and the privacy-policy toggle. It then calls
 * AuthService sign-up under a loading overlay. Success goes to the confirm-email screen; failure
 * hides the loading and shows the try-again popup. Field clearing and the show-password behaviour
 * come from BaseEmailPassScreen.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static CyveVik.App.Screens.Common.Popups.BasicPopups;
using CyveVik.App.Screens.Common.Utils;
using CyveVik.App.Screens.Launching.Welcome;
using CyveVik.Core.Services.Auth;
using CyveVik.Core.Services.Server.Model.Data;

namespace CyveVik.App.Screens.Launching.SignUp
{
    public class SignUpEmailPassScreen : BaseEmailPassScreen
    {
        [SerializeField] private Button _buttonBack;
        [SerializeField] private Button _buttonGeneratePass;
        [SerializeField] private Button _buttonNext;
        [SerializeField] private Button _buttonNextNavigator;
        [SerializeField] private Toggle _togglePolicy;

        protected override void Awake()
        {
            // base.Awake must run so the show-password toggle is wired and the password field
            // starts masked.
            base.Awake();

            _buttonBack.onClick.AddListener(Go<WelcomeScreen>);
            _buttonGeneratePass.onClick.AddListener(HandleGeneratePass);
            _buttonNext.onClick.AddListener(HandleNext);
            _buttonNextNavigator.onClick.AddListener(HandleNext);
        }

        private void HandleGeneratePass()
        {
            _inputFieldPass.text = PasswordGeneratorService.GeneratePassword(8, 2);
            // Turning the toggle on fires the base listener, which unmasks the field so the
            // generated password is visible.
            _toggleShowPass.isOn = true;
        }

        private void HandleNext()
        {
            // The && short-circuits, so checking stops at the first validator that fails.
            if(ScreensUtil.ValidateEmail(_inputFieldEmail) &&
               ScreensUtil.ValidatePass(_inputFieldPass) &&
               ScreensUtil.ValidatePrivacyPolicy(_togglePolicy))
            {
                var email = _inputFieldEmail.text;
                var pass = _inputFieldPass.text;
            
                Loading.ShowMinimal(3f);
                // Both callbacks hide the loading overlay that was shown just before this call.
                AuthService.SignUpEmailPassword(email, pass, "_", "_", HandleSuccess, HandleFail);
            }
        }

        private void HandleSuccess(GlobalUserData data)
        {
            Loading.Hide();
            Go<SignUpConfirmEmailScreen>();
        }

        private static void HandleFail(Exception exception)
        {
            Loading.Hide();
            ShowTryAgainPopup();
        }
    }
}
