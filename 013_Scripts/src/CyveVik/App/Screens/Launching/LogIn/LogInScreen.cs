/*
 * Email and password sign-in screen. Next, from either button, validates both fields, shows a
 * minimal loading indicator and calls AuthService to log in. On success, it moves to the profile
 * photo screen. Reset password validates only the email and asks AuthService to send a reset.
 * Every path hides the loading indicator when its callback arrives, and any failure shows the
 * try-again popup.
 */
using static CyveVik.App.Screens.Common.Popups.BasicPopups;
using CyveVik.App.Screens.Common.Utils;
using CyveVik.App.Screens.Launching.Profile;
using CyveVik.App.Screens.Launching.Welcome;
using CyveVik.Core.Services.Auth;
using CyveVik.Core.Services.Server.Model.Data;
using SystemException = System.Exception;
using UnityEngine;
using UnityEngine.UI;

namespace CyveVik.App.Screens.Launching.LogIn
{
    public class LogInScreen : BaseEmailPassScreen
    {
        [SerializeField] private Button _buttonBack = default;
        [SerializeField] private Button _buttonResetPass = default;
        [SerializeField] private Button _buttonNext = default;
        [SerializeField] private Button _buttonNextNavigator = default;

        #region Inited from here
        
        protected override void Awake()
        {
            base.Awake();
            
            // Back simply switches to the welcome screen, with no sign-out.
            _buttonBack.onClick.AddListener(Go<WelcomeScreen>);
            _buttonResetPass.onClick.AddListener(HandleResetPass);
            _buttonNext.onClick.AddListener(HandleNext);
            _buttonNextNavigator.onClick.AddListener(HandleNext);
        }
        
        #endregion

        #region Handlers
        
        private void HandleResetPass()
        {
            // Nothing is sent if the email fails validation.
            if (ScreensUtil.ValidateEmail(_inputFieldEmail))
            {
                Loading.ShowMinimal();
                AuthService.ResetPassword(_inputFieldEmail.text, ResetPassCompletedHandler, HandleFail);
            }
        }

        private void HandleNext()
        {
            // Because of &&, the password is checked only when the email passes.
            if (ScreensUtil.ValidateEmail(_inputFieldEmail) && ScreensUtil.ValidatePass(_inputFieldPass))
            {
                var email = _inputFieldEmail.text;
                var pass = _inputFieldPass.text;

                Loading.ShowMinimal();
                AuthService.LoginEmailPassword(email, pass, HandleLogInSuccess, HandleFail);
            }
        }
        
        private void HandleLogInSuccess(GlobalUserData signInUser)
        {
            Loading.Hide();
            Go<ProfilePhotoScreen>();
        }
        
        #endregion
        
        #region Static private API

        /// <summary>
        /// Shared by reset completion; it has no screen state, so it is static.
        /// </summary>
        private static void ResetPassCompletedHandler()
        {
            Loading.Hide();
            Message.Show("Cool", "Cool");
        }

        /// <summary>
        /// Shared by the reset and login calls; the exception is not shown to the user.
        /// </summary>
        private static void HandleFail(SystemException se)
        {
            Loading.Hide();
            ShowTryAgainPopup();
        }
        #endregion
    }
}
