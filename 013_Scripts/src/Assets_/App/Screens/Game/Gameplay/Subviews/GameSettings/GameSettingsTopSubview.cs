using CyveVik.App.Screens.Common;

namespace CyveVik.App.Screens.Game.Gameplay.Subviews.GameSettings
{
    /// <summary>
    /// The game's settings, opened from the HUD's settings button (G)
    /// </summary>
    public class GameSettingsTopSubview : BaseTopSubview
    {
        // FILL: the controls of the game's settings (SettingsModule / SettingsModel: badges shown, third person view
        // through CharacterModule.ChangeIsThirdPersonPovEnabled, ...) and a close button
    }
}
