/*
 * Each toggle is connected in Awake to the setter of its setting, so a change takes effect at once
 * with no apply step. OnEnable copies the current values into the toggles every time the view
 * opens.
 */
using UnityEngine;
using UnityEngine.UI;
using CyveVik.App.Modules.Character;
using CyveVik.App.Screens.Common;
using CyveVik.Core.Model.Settings;
using CyveVik.Core.Services.Voice;

namespace CyveVik.App.Screens.Game.Gameplay.Subviews.GameSettings
{
    /// <summary>
    /// The game's settings, opened from the HUD's settings button (G): badges, chat notifications, hot keys, the
    /// third person view and push-to-talk
    /// </summary>
    public class GameSettingsTopSubview : BaseTopSubview
    {
        [SerializeField] private Toggle _toggleBadges;
        [SerializeField] private Toggle _toggleChatNotifications;
        [SerializeField] private Toggle _toggleHotKeys;
        [SerializeField] private Toggle _toggleThirdPersonPov;
        [SerializeField] private Toggle _togglePushToTalk;

        protected override void Awake()
        {
            base.Awake();

            // Listeners are added once in Awake and never removed, so they last as long as the
            // object.
            _toggleBadges.onValueChanged.AddListener(SettingsModel.ChangeBadgesEnabled);
            _toggleChatNotifications.onValueChanged.AddListener(SettingsModel.ChangeChatNotifications);
            _toggleHotKeys.onValueChanged.AddListener(SettingsModel.ChangeHotKeys);
            _toggleThirdPersonPov.onValueChanged.AddListener(CharacterModule.ChangeIsThirdPersonPovEnabled);
            _togglePushToTalk.onValueChanged.AddListener(VoiceService.ChangePushToTalkState);
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // Assigning isOn raises onValueChanged when the value differs. That writes back the
            // same value just read, so nothing changes.
            _toggleBadges.isOn = SettingsModel.AreBadgesEnabled;
            _toggleChatNotifications.isOn = SettingsModel.ShowChatNotifications;
            _toggleHotKeys.isOn = SettingsModel.ShowHotKeys;
            _toggleThirdPersonPov.isOn = CharacterModule.IsThirdPersonPov;
            _togglePushToTalk.isOn = VoiceService.IsPushToTalkEnabled;
        }
    }
}
