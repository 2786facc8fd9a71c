/*
 * Sign-up step shown after the email and password step. Back returns to the email/password screen.
 * Either Next button moves on to the user info screen without running any check.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CyveVik.App.Screens.Launching.SignUp
{
    public class SignUpConfirmEmailScreen : BaseLaunchingScreen
    {
        [SerializeField] private Button _buttonBack;
        [SerializeField] private Button _buttonNext;
        [SerializeField] private Button _buttonNextNavigator;

        private void Awake()
        {
            _buttonBack.onClick.AddListener(Go<SignUpEmailPassScreen>);
            _buttonNext.onClick.AddListener(HandleNext);
            _buttonNextNavigator.onClick.AddListener(HandleNext);
        }

        private void HandleNext()
        {
            Go<SignUpUserInfoScreen>();
        }
    }
}
