/*
 * Welcome screen whose three buttons lead straight to navigation. Sign-up goes to the
 * email/password step and log-in to the log-in screen. Guest skips authentication and opens the
 * events screen.
 */
using UnityEngine;
using UnityEngine.UI;
using CyveVik.App.Screens.Launching.Events;
using CyveVik.App.Screens.Launching.LogIn;
using CyveVik.App.Screens.Launching.SignUp;

namespace CyveVik.App.Screens.Launching.Welcome
{
    public class WelcomeScreen : BaseLaunchingScreen
    {
        [SerializeField] private Button _buttonSignUp;
        [SerializeField] private Button _buttonLogIn;
        [SerializeField] private Button _buttonAsGuest;
    
        private void Awake()
        {
            _buttonSignUp.onClick.AddListener(Go<SignUpEmailPassScreen>);
            _buttonLogIn.onClick.AddListener(Go<LogInScreen>);
            _buttonAsGuest.onClick.AddListener(Go<EventsScreen>);
        }
    
    }
}
