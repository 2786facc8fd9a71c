using CyveVik.App.Modules.Character;
using CyveVik.App.Modules.World;
using CyveVik.Core.Model.Settings;
using CyveVik.Core.Services.Voice;
using Xunit;

namespace CyveVik.Tests
{
    // The gameplay HUD's subviews as the Game scene holds them.
    public class HudTests
    {
        [Fact]
        public void TheSettingsControlsChangeTheSettingsTheyName()
        {
            const string Game = "GameSettingsHudSubview/_gameSettingsTopSubview/";
            var play = new Launching().Play($@"add GameSettingsHudSubview
                add VideoSettingsHudSubview
                key Minus
                click GameSettingsHudSubview/_buttonSettings
                toggle {Game}_toggleBadges off
                toggle {Game}_toggleThirdPersonPov off
                toggle {Game}_togglePushToTalk on");

            Assert.False(SettingsModel.AreBadgesEnabled);
            Assert.False(CharacterModule.IsThirdPersonPov);
            Assert.True(VoiceService.IsPushToTalkEnabled);
            Assert.True(SettingsModel.ShowHotKeys);
            Assert.Contains("_sliderVolume  [slider: 0.9]", play.Show("VideoSettingsHudSubview"));
            Assert.Equal(0.9f, WorldModule.VideoStreamsVolume, 3);

            play.Play($"toggle {Game}_toggleBadges on\ntoggle {Game}_toggleThirdPersonPov on\ntoggle {Game}_togglePushToTalk off\nkey Escape\nkey Equals");
            Assert.True(SettingsModel.AreBadgesEnabled);
            Assert.True(CharacterModule.IsThirdPersonPov);
            Assert.Equal(1f, WorldModule.VideoStreamsVolume, 3);
        }
    }
}
