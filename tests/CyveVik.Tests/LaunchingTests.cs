/*
 * Plays the launching flow from the start screen through the language choice, welcome, sign-up,
 * log-in, profile photo and events screens. Each test begins with a new Launching, which gets its
 * own temporary data folder. Tests that hand play.Data to a second Launching check what the first
 * run kept: the chosen language, the signed-in user, the sign-out. Web.Hosts maps a host name to a
 * local folder, so a test can serve its own settings file, or take the entry out and leave that
 * host unreachable.
 */
using System.IO;
using CyveVik.App.Modules.Launcher;
using CyveVik.Core.Model.Shared;
using CyveVik.Core.Modules.Localization;
using CyveVik.Core.Services.Auth;
using UnityEngine.StandIn;
using Xunit;

namespace CyveVik.Tests
{
    public class LaunchingTests
    {
        /// <summary>
        /// The root and screen prefix shared by the launching screens' paths.
        /// </summary>
        private const string App = "LaunchingApp/";
        /// <summary>
        /// The root that holds the message, loading and confirm popups.
        /// </summary>
        private const string Popups = "BasicPopups/";

        /// <summary>
        /// One second of loading, then Next on the language screen, reaches the welcome screen with
        /// the default language.
        /// </summary>
        private static Launching ToWelcome() =>
            new Launching().Play($"wait 1\nclick {App}SelectLanguageScreen/_buttonNext");

        [Fact]
        public void StartLoadsTheLaunchingDataThenShowsTheLanguageChoiceWithTheVersion()
        {
            var play = new Launching();
            // Right after construction, with no frames run yet, the start screen and the loading
            // popup are already up.
            Assert.True(Launching.IsShown(App + "StartScreen"));
            Assert.Contains("\"Loading...\"", play.Show(Popups + "_loadingPopupSubview"));

            // One second of frames is enough for the launching data to load and the language
            // screen to replace the loading popup.
            play.Play("wait 1");

            Assert.False(Launching.IsShown(Popups + "_loadingPopupSubview"));
            Assert.Contains("\"v. 3.50.0\"", play.Show(App + "SelectLanguageScreen"));
            // AppUrl is taken from the launching data that was just loaded.
            Assert.Equal("https://zmeet.example/download", LauncherModule.LaunchingData.AppUrl);
        }

        [Fact]
        public void ANewerAppVersionAsksToUpdateAndAMissingHostToRetry()
        {
            // A temporary folder standing for the content host, with a settings file at
            // Settings/prodWin.
            string cdn = Directory.CreateTempSubdirectory().FullName;
            Directory.CreateDirectory(Path.Combine(cdn, "Settings"));
            // Version 9.0.0 is newer than the 3.50.0 the language screen shows, so the launch asks
            // the user to update.
            File.WriteAllText(Path.Combine(cdn, "Settings", "prodWin"), "{ \"Version\": \"9.0.0\" }");
            var play = new Launching();
            // The mapping is made after the constructor, whose Engine.Reset runs first, and before
            // the first wait loads the settings.
            Web.Hosts["static-content-cdn.example"] = cdn;

            play.Play("wait 1");
            Assert.Contains("A new version of zMEET is out", play.Show("BasicPopups"));
            Assert.False(LauncherModule.IsAppActual);

            play = new Launching();
            // The mapping from the first part is removed after this second start, so the settings
            // request finds no host and the retry message appears.
            Web.Hosts.Remove("static-content-cdn.example");
            play.Play("wait 1");
            Assert.Contains("No network connection", play.Show("BasicPopups"));
        }

        [Fact]
        public void LanguageIsPickedThenGuestsGoToWelcomeAndTheNextStartSpeaksIt()
        {
            // The extra 0.2 seconds lets the dropdown be ready before entry 1 is picked; that
            // index becomes CurrentLocalizationId 1.
            var play = new Launching().Play($@"wait 1
                wait 0.2
                select {App}SelectLanguageScreen/LocalizationDropdownHelper/_dropdown 1
                click {App}SelectLanguageScreen/_buttonNext");

            Assert.Equal(1, LocalizationModule.CurrentLocalizationId);
            Assert.True(Launching.IsShown(App + "WelcomeScreen"));

            // A second start on the same data folder; its loading text, shown before any frame, is
            // already in the language picked before.
            play = new Launching(play.Data);
            Assert.Contains("\"Завантаження...\"", play.Show(Popups + "_loadingPopupSubview"));
            // Next on the log-in screen with an empty email brings up the missing-email message,
            // also in the picked language.
            play.Play($"wait 1\nclick {App}SelectLanguageScreen/_buttonNext\nclick {App}WelcomeScreen/_buttonLogIn\nclick {App}LogInScreen/_buttonNext");
            Assert.Contains("\"Будь ласка, введіть електронну пошту.\"", play.Show("BasicPopups"));
        }

        [Fact]
        public void SignUpWithAGeneratedPasswordThenNameAndPhoto()
        {
            // A random address, so repeated sign-ups never hit an existing account.
            string email = Launching.NewEmail();
            // The policy toggle is turned on before Next; the user info screen is then submitted
            // with no name, to get the error checked below.
            var play = ToWelcome().Play($@"click {App}WelcomeScreen/_buttonSignUp
                type {App}SignUpEmailPassScreen/_inputFieldEmail {email}
                click {App}SignUpEmailPassScreen/_buttonGeneratePass
                toggle {App}SignUpEmailPassScreen/_togglePolicy on
                click {App}SignUpEmailPassScreen/_buttonNext
                wait 0.5
                click {App}SignUpConfirmEmailScreen/_buttonNext
                click {App}SignUpUserInfoScreen/_buttonNext");

            // Either the message's localization key or its English text is accepted.
            Assert.Matches("EmptyName|Please enter your name", play.Show("BasicPopups"));

            // The message is dismissed with OK before the name and company are typed and
            // submitted.
            play.Play($@"click {Popups}_messagePopupSubview/_buttonOk
                type {App}SignUpUserInfoScreen/_inputFieldName Ann Lee
                type {App}SignUpUserInfoScreen/_inputFieldCompany Acme
                click {App}SignUpUserInfoScreen/_buttonNext
                wait 1");

            Assert.True(Launching.IsShown(App + "ProfilePhotoScreen"));
            // AuthService.User holds the email, name and company just entered.
            Assert.Equal(email, AuthService.User.Email);
            Assert.Equal("Ann Lee", AuthService.User.DisplayName);
            Assert.Equal("Acme", AuthService.User.Company);
        }

        [Fact]
        public void LogInWithAWrongPasswordFailsResetAnswersAndTheRightOneReachesEvents()
        {
            const string logIn = App + "LogInScreen/";
            var play = ToWelcome().Play($@"click {App}WelcomeScreen/_buttonLogIn
                type {logIn}_inputFieldEmail admin@zmeet.example
                type {logIn}_inputFieldPass wrong-pass
                click {logIn}_buttonNext
                wait 0.5");
            // The wrong password leads to a try-again message, matched by its key or its English
            // text.
            Assert.Matches("TryAgain|Try again", play.Show("BasicPopups"));

            // The reset-password button, on the same log-in screen, brings up a confirmation
            // popup.
            play.Play($"click {Popups}_messagePopupSubview/_buttonOk\nclick {logIn}_buttonResetPass\nwait 0.5");
            Assert.Contains("\"Cool\"", play.Show("BasicPopups"));

            // Return closes that popup; the right password then goes through the profile photo
            // screen to the events screen.
            play.Play($@"key Return
                type {logIn}_inputFieldPass admin-pass
                click {logIn}_buttonNext
                wait 1
                click {App}ProfilePhotoScreen/_buttonNext
                wait 1
                toggle {App}EventsScreen/_toggleEvents on");

            // The admin account sees the events that the toggle turns on: one is listed and
            // another is not.
            Assert.True(AuthService.User.IsAdmin);
            string events = play.Show(App + "EventsScreen");
            Assert.Contains("Board Meeting", events);
            Assert.DoesNotContain("Winter Gala", events);
        }

        [Fact]
        public void TheSignedInUserIsFoundAtTheNextStartAndGoesOnToEvents()
        {
            var play = ToWelcome().Play($@"click {App}WelcomeScreen/_buttonLogIn
                type {App}LogInScreen/_inputFieldEmail admin@zmeet.example
                type {App}LogInScreen/_inputFieldPass admin-pass
                click {App}LogInScreen/_buttonNext
                wait 1");

            // The second start shares the first run's data folder; after the language step it goes
            // to the events screen with no log-in.
            new Launching(play.Data).Play($"wait 1\nclick {App}SelectLanguageScreen/_buttonNext");

            Assert.Equal("admin@zmeet.example", AuthService.User.Email);
            Assert.True(Launching.IsShown(App + "EventsScreen"));
        }

        [Fact]
        public void ProfilePhotoComesFromFacebookAndBackSignsOut()
        {
            var play = ToWelcome().Play($@"click {App}WelcomeScreen/_buttonLogIn
                type {App}LogInScreen/_inputFieldEmail admin@zmeet.example
                type {App}LogInScreen/_inputFieldPass admin-pass
                click {App}LogInScreen/_buttonNext
                wait 1
                click {App}ProfilePhotoScreen/_buttonAddFromFb
                wait 2");

            // The photo URL comes from the profile photo button's service, and the screen then
            // shows a 2x2 image.
            Assert.StartsWith("https://graph.facebook.example/", AuthService.User.PhotoUrl);
            Assert.Contains("[image 2x2]", play.Show(App + "ProfilePhotoScreen"));

            // Back on the profile photo screen signs the user out, leaving a guest user on the
            // welcome screen.
            play.Play($"click {App}ProfilePhotoScreen/_buttonBack");
            Assert.True(AuthService.User.IsGuestUser);
            Assert.True(Launching.IsShown(App + "WelcomeScreen"));

            // The sign-out is kept: a later start on the same folder also ends on the welcome
            // screen.
            new Launching(play.Data).Play($"wait 1\nclick {App}SelectLanguageScreen/_buttonNext");
            Assert.True(Launching.IsShown(App + "WelcomeScreen"));
        }

        [Fact]
        public void WithFacebookDisabledLogInSkipsTheProfilePhoto()
        {
            string cdn = Directory.CreateTempSubdirectory().FullName;
            Directory.CreateDirectory(Path.Combine(cdn, "Settings"));
            // The same version as the app, so no update is asked for; with this Options value
            // log-in goes to the events screen without the profile photo screen.
            File.WriteAllText(Path.Combine(cdn, "Settings", "prodWin"), "{ \"Version\": \"3.50.0\", \"Options\": 1 }");
            var play = new Launching();
            Web.Hosts["static-content-cdn.example"] = cdn;

            play.Play($@"wait 1
                click {App}SelectLanguageScreen/_buttonNext
                click {App}WelcomeScreen/_buttonLogIn
                type {App}LogInScreen/_inputFieldEmail admin@zmeet.example
                type {App}LogInScreen/_inputFieldPass admin-pass
                click {App}LogInScreen/_buttonNext
                wait 1");

            Assert.True(Launching.IsShown(App + "EventsScreen"));
            // The events screen then shows a Back label.
            Assert.Contains("\"Back\"", play.Show(App + "EventsScreen/_textBack"));
        }

        [Fact]
        public void GuestsSeePublicEventsReadAboutOneAndGoFinishesTheApp()
        {
            const string item = App + "EventsScreen/_transformItemsContainer/_eventItemPrefab(Clone)/";
            // As a guest, About on the first event opens its details subview.
            var play = ToWelcome().Play($"click {App}WelcomeScreen/_buttonAsGuest\nwait 0.5\nclick {item}_buttonAbout");

            string about = play.Show(App + "EventsScreen/_aboutEventSubview");
            Assert.Contains("Spring Summit", about);
            Assert.Contains("Talks, networking", about);

            // Closing the details and pressing Go stores event 1001 and its preparing scene, and
            // leaves the events screen.
            play.Play($"click {App}EventsScreen/_aboutEventSubview/_buttonClose\nclick {item}_buttonGo");

            Assert.Equal(1001, SharedModel.EventId);
            Assert.Equal("PreparingScene", SharedModel.StartEventObject._preparingSceneAddress);
            Assert.False(Launching.IsShown(App + "EventsScreen"));
        }
    }
}
