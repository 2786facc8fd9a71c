/*
 * Walks a guest through the preparing steps that follow choosing an event: the event's content
 * loads behind a progress popup, the badge is filled in, and an avatar is picked in the dressing
 * room. After that the app finishes and the game's content loads. GoAsGuest plays the language and
 * welcome screens. ToDressingRoom builds on it by shaping the dressing room's toggles and groups
 * and then playing through the badge. One test takes a key out of the content catalog on disk and
 * reads the changed copy back so that loading fails.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using CyveVik.App.Apps;
using CyveVik.App.Apps.Preparing;
using CyveVik.App.Services.Content;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Modules.Localization;
using CyveVik.Core.Systems.Communication;
using CyveVik.Player;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace CyveVik.Tests
{
    public class PreparingTests
    {
        /// <summary>
        /// Paths in the tests are built from these prefixes; Item points at the first cloned event
        /// item, whose Go button starts preparing.
        /// </summary>
        private const string Item = "LaunchingApp/EventsScreen/_transformItemsContainer/_eventItemPrefab(Clone)/";
        private const string Badge = "PreparingApp/BadgeScreen/";
        private const string Room = "PreparingApp/DressingRoomScreen/";

        /// <summary>
        /// Each call builds a new Launching, so the steps always start from the language screen.
        /// </summary>
        private static Launching GoAsGuest() => new Launching().Play(@"wait 1
            click LaunchingApp/SelectLanguageScreen/_buttonNext
            click LaunchingApp/WelcomeScreen/_buttonAsGuest
            wait 0.5");

        // The dressing room as the scene holds it: two category toggles in a group, the avatars' toggles in another.
        private static Launching ToDressingRoom() => GoAsGuest().Play($@"set {Room.TrimEnd('/')} _togglesCategories 2
            add ToggleGroup {Room.TrimEnd('/')}
            set {Room}_togglesCategories[0] m_Group {Room}ToggleGroup
            set {Room}_togglesCategories[1] m_Group {Room}ToggleGroup
            add ToggleGroup {Room}_scrollRect
            set {Room}_avatarItemPrefab/_toggle m_Group {Room}_scrollRect/ToggleGroup
            click {Item}_buttonGo
            wait 10
            type {Badge}_inputName Guest Smith
            toggle {Badge}_togglePolicy on
            click {Badge}_buttonNext
            wait 2");

        [Fact]
        public void GoLoadsTheEventContentWithProgressThenTheBadge()
        {
            // Two seconds into the load, the popup shows a percent from 1 to 99. The test checks
            // again after eight more seconds, when the popup has gone.
            var play = GoAsGuest().Play($"click {Item}_buttonGo\nwait 2");
            Assert.Matches("_textProgress  \"[1-9][0-9]? %\"", play.Show("BasicPopups"));

            play.Play("wait 8");

            // Once loading is done, the badge screen is shown and the localization and character
            // assets of the event are in place.
            Assert.True(ContentService.IsPreparingLoaded());
            Assert.False(Launching.IsShown("BasicPopups/_loadingPopupSubview"));
            Assert.True(Launching.IsShown(Badge.TrimEnd('/')));
            Assert.Equal("Do you want to leave the event?", LocalizationModule.GetLocalizationFor("SureExit"));
            Assert.Equal(6, ContentService.CharacterAssetsObject._items.Count);
        }

        // An asset that a step loads, or a dependency that a step downloads.
        [Theory]
        [InlineData("CharacterAssets")]
        [InlineData("Characters")]
        public void AMissingAssetShowsTheFailMessageAfterTheRetries(string key)
        {
            var play = GoAsGuest();
            // The catalog is read from the content folder, the given key is removed, and the copy
            // is written to a temp file. ContentAssets.Read then uses that file, so the step that
            // needs the key cannot find it.
            JObject catalog = JObject.Parse(File.ReadAllText(Path.Combine(Program.FindContent(), "addressables.json")));
            catalog.Remove(key);
            string path = Path.GetTempFileName();
            File.WriteAllText(path, catalog.ToString());
            ContentAssets.Read(path);

            // At four seconds the failure message is not yet shown because the retries are still
            // running; by eight seconds it is.
            play.Play($"click {Item}_buttonGo\nwait 4");
            Assert.DoesNotContain("could not be loaded", play.Show("BasicPopups"));

            play.Play("wait 4");
            Assert.Contains("\"The event's content could not be loaded.\"", play.Show("BasicPopups"));
        }

        [Fact]
        public void TheBadgeNeedsThePolicyThenKeepsTheEditedDataAndEscClosesOnlyThePopupOnTop()
        {
            var play = GoAsGuest().Play($@"click {Item}_buttonGo
                wait 10
                type {Badge}_inputName Guest Smith
                type {Badge}_inputCompany Acme
                click {Badge}_buttonNext");

            // Next without the policy ticked shows a message and leaves the dressing room hidden.
            Assert.Contains("Please accept the privacy policy.", play.Show("BasicPopups"));
            Assert.False(Launching.IsShown(Room.TrimEnd('/')));

            // Esc closes the message and nothing else; on the leave question that it asks next, it closes the question.
            play.Play("key Escape");
            // When the dump trims to just "BasicPopups", no popup is open under it.
            Assert.Equal("BasicPopups", play.Show("BasicPopups").Trim());
            play.Play("key Escape");
            Assert.Contains("Do you want to leave the event?", play.Show("BasicPopups"));
            play.Play("key Escape");
            Assert.Equal("BasicPopups", play.Show("BasicPopups").Trim());

            // With the policy ticked, Next opens the dressing room, and the typed name and company
            // end up in the current badge.
            play.Play($"toggle {Badge}_togglePolicy on\nclick {Badge}_buttonNext");

            Assert.True(Launching.IsShown(Room.TrimEnd('/')));
            Assert.Equal("Guest Smith", UsersModel.CurrentBadge.Name);
            Assert.Equal("Acme", UsersModel.CurrentBadge.Company);
        }

        [Fact]
        public void TurningACategoryOnListsItsAllowedAvatarsOnlyWithArrowsForTheTickedOneAndTheChoiceFinishesTheApp()
        {
            // Turning on the second category lists only its allowed avatars, here 3 and 4, and not
            // 1 or 5.
            var play = ToDressingRoom().Play($"toggle {Room}_togglesCategories[1] on\nwait 2");

            string items = play.Show(Room + "_transformItemsContainer");
            Assert.DoesNotContain("Avatar1Sprite", items);
            Assert.Contains("Avatar3Sprite", items);
            Assert.Contains("Avatar4Sprite", items);
            Assert.DoesNotContain("Avatar5Sprite", items);

            play.Play($"click {Room}_buttonRight");
            // After the right arrow, exactly one toggle in the list is ticked.
            Assert.Single(Regex.Matches(play.Show(Room + "_transformItemsContainer"), @"\[x\] toggle"));
            // The other category's first avatar is ticked, and the arrows follow it.
            play.Play($"toggle {Room}_togglesCategories[0] on");
            // A hidden left arrow and a shown right arrow mean the ticked avatar is the first of
            // its category.
            Assert.Equal((false, true), (Launching.IsShown(Room + "_buttonLeft"), Launching.IsShown(Room + "_buttonRight")));
            play.Play($"toggle {Room}_togglesCategories[1] on\nclick {Room}_buttonRight\nclick {Room}_buttonNext\nwait 1");

            // The avatar reached with the right arrow in the second category is saved with index
            // 3, both in PlayerPrefs and in the current avatar.
            Assert.Equal(3, PlayerPrefs.GetInt("PlayerAvatarIndex"));
            Assert.Equal(3, UsersModel.CurrentAvatar.AvatarIndex);
            Assert.True(BaseRelaunchApp<PreparingApp>.IsFinished);
            Assert.True(Launching.IsShown("BasicPopups/_loadingPopupSubview"));
            Assert.True(ContentService.IsGameLoaded());

            // Connections are closed and one frame is played so the communication system can act
            // on it before the next test.
            CommunicationSystem.DisconnectAll();
            play.Play("frames 1");
        }
    }
}
