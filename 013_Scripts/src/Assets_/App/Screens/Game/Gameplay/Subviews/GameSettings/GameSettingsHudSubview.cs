/*
 * Opens the settings top subview from either the settings button, which is wired once in Awake, or
 * the G key, which is checked in the base class's keyboard input hook.
 */
using UnityEngine;
using UnityEngine.UI;
using CyveVik.App.Screens.Common;

namespace CyveVik.App.Screens.Game.Gameplay.Subviews.GameSettings
{
    public class GameSettingsHudSubview : BaseHudSubview
    {
        [SerializeField] private Button _buttonSettings;
        [SerializeField] private GameSettingsTopSubview _gameSettingsTopSubview;

        protected override void Awake()
        {
            base.Awake();

            _buttonSettings.onClick.AddListener(_gameSettingsTopSubview.Show);
        }

        protected override void ProcessKeysInput()
        {
            if (Input.GetKeyDown(KeyCode.G))
            {
                _gameSettingsTopSubview.Show();
            }
        }
    }
}
