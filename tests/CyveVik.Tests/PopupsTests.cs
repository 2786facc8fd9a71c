/*
 * Drives the shared popups through input scripted by Launching. Each test shows a popup, plays
 * keys, clicks, waits or frames, and then checks the callback it passed and whether the popup's
 * object is still shown. The Launching instance is built per test and has already played one
 * second before any popup opens.
 */
using CyveVik.App.Screens.Common.Popups;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace CyveVik.Tests
{
    public class PopupsTests
    {
        private readonly Launching _play = new Launching().Play("wait 1");

        [Fact]
        public void MessageTellsWhetherOkWasClicked()
        {
            bool? wasOk = null;
            BasicPopups.Message.Show("Hello", "Ok", ok => wasOk = ok);
            _play.Play("key Escape");
            // Escape closes the message as a cancel, so the callback gets false; a click on its Ok
            // button gives true.
            Assert.False(wasOk);

            BasicPopups.Message.Show("Hello", "Ok", ok => wasOk = ok);
            _play.Play("click BasicPopups/_messagePopupSubview/_buttonOk");
            Assert.True(wasOk);
        }

        [Fact]
        public void ConfirmRunsItsActionOnlyOnYes()
        {
            var confirmed = 0;
            BasicPopups.Confirm.Show("SureExit", () => confirmed++);
            // N answers no and leaves the action unrun. Only the later Y runs it, so the count
            // ends at 1 and the confirm popup is hidden again.
            _play.Play("key N");
            BasicPopups.Confirm.Show("SureExit", () => confirmed++);
            _play.Play("key Y");

            Assert.Equal(1, confirmed);
            Assert.False(Launching.IsShown("BasicPopups/_confirmPopupSubview"));
        }

        [Fact]
        public void LoadingShowsProgressAndHidesWhenCompleted()
        {
            var progress = 0.5f;
            var hidden = false;
            BasicPopups.Loading.Show("Loading", () => progress, () => progress >= 1f, () => hidden = true);
            _play.Play("wait 10");

            // With progress held at 0.5, the pattern accepts 45 to 49 percent after ten seconds,
            // so the shown value moves toward the reported one rather than jumping to it.
            Assert.Matches("_textProgress  \"4[5-9] %\"", _play.Show("BasicPopups/_loadingPopupSubview"));

            progress = 1f;
            // Once the completion check returns true, one frame is enough for the popup to hide
            // and call its hidden callback.
            _play.Play("frames 1");
            Assert.True(hidden);
            Assert.False(Launching.IsShown("BasicPopups/_loadingPopupSubview"));
        }

        [Fact]
        public void NativeBrowsingClosesOnTheLauncherDeepLink()
        {
            BasicPopups.NativeBrowsing.Show("https://zmeet.example/help");
            _play.Play("frames 2");
            const string webView = "BasicPopups/_nativeBrowsingPopupSubview/New Game Object";
            Assert.True(Launching.IsShown(webView));

            // Setting the web view's url to the launcher's back link and playing one frame closes
            // the whole browsing popup, not only the web view.
            _play.Play($"set \"{webView}\" _url zmeetlauncher://back\nframes 1");

            Assert.False(Launching.IsShown("BasicPopups/_nativeBrowsingPopupSubview"));
        }
    }
}
