using UnityEngine;
using UnityEngine.UI;
using CyveVik.App.Modules.Character;
using CyveVik.App.Screens.Common;
using CyveVik.Core.Model.Settings;

namespace CyveVik.App.Screens.Game.Gameplay.Subviews.GameSettings
{
    /// <summary>
    /// The game's settings, opened from the HUD's settings button (G): badges, chat notifications, hot keys and the
    /// third person view
    /// </summary>
    public class GameSettingsTopSubview : BaseTopSubview
    {
        [SerializeField] private Toggle _toggleBadges;
        [SerializeField] private Toggle _toggleChatNotifications;
        [SerializeField] private Toggle _toggleHotKeys;
        [SerializeField] private Toggle _toggleThirdPersonPov;

        protected override void Awake()
        {
            base.Awake();

            _toggleBadges.onValueChanged.AddListener(SettingsModel.ChangeBadgesEnabled);
            _toggleChatNotifications.onValueChanged.AddListener(SettingsModel.ChangeChatNotifications);
            _toggleHotKeys.onValueChanged.AddListener(SettingsModel.ChangeHotKeys);
            _toggleThirdPersonPov.onValueChanged.AddListener(CharacterModule.ChangeIsThirdPersonPovEnabled);
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            _toggleBadges.isOn = SettingsModel.AreBadgesEnabled;
            _toggleChatNotifications.isOn = SettingsModel.ShowChatNotifications;
            _toggleHotKeys.isOn = SettingsModel.ShowHotKeys;
            _toggleThirdPersonPov.isOn = CharacterModule.IsThirdPersonPov;
        }
    }
}
