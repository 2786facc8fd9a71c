/*
 * Shows the app version and, on Next, sends guest users to the welcome screen and signed-in users
 * straight to the events screen.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.App.Screens.Launching.Events;
using CyveVik.App.Screens.Launching.Welcome;
using CyveVik.Core.Constants;
using CyveVik.Core.Services.Auth;

namespace CyveVik.App.Screens.Launching.SelectLanguage
{
    public class SelectLanguageScreen : BaseLaunchingScreen
    {
        private const string VersionsTemplate = "v. {0}";

        [SerializeField] private Button _buttonNext;
        [SerializeField] private TextMeshProUGUI _textVersions;

        private void Awake()
        {
            // VersionsTemplate puts a "v. " prefix in front of the version value.
            _textVersions.text = string.Format(VersionsTemplate, Values.AppVersion);
            _buttonNext.onClick.AddListener(HandleNext);
        }

        private void HandleNext()
        {
            if(AuthService.User.IsGuestUser)
            {
                Go<WelcomeScreen>();
            }
            else
            {
                Go<EventsScreen>();
            }
        }
    }
}
