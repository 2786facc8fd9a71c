/*
 * Drives the client into the Game scene as a guest and checks the gameplay HUD and popups: a voice
 * proposal, photo saving, the map's teleport, reactions and the settings toggles. Every test
 * except the settings one reaches gameplay through ToGameplay. The settings test instead adds the
 * settings subviews to a fresh start by script. Dispose disconnects the game's communication and
 * waits for Photon to report it offline, so no connection is carried into the next test's new
 * Launching. The nested Other stands for a second user: it connects its own chat and voice clients
 * under one user id, sends voice events privately to the current user and keeps the last voice
 * event sent back.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using CyveVik.App.Modules.Character;
using CyveVik.App.Modules.World;
using CyveVik.Core.Model.Settings;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Modules.PhotoRecording;
using CyveVik.Core.Services.Voice;
using CyveVik.Core.Systems.Communication;
using CyveVik.Core.Systems.Communication.Model.Data;
using CyveVik.Core.Systems.Communication.Model.Enumerations;
using CyveVik.Core.Systems.Navigation;
using CyveVik.Libs.SerializationLib.Data;
using Photon.Chat;
using Photon.Pun;
using Photon.Realtime;
using Photon.Voice.Unity;
using UnityEngine;
using Xunit;
using static CyveVik.Tests.Frames;

namespace CyveVik.Tests
{
    // The gameplay HUD and the game's popups as the Game scene holds them.
    public class HudTests : IDisposable
    {
        /// <summary>
        /// Ends with a slash so child names can be appended directly; where the screen itself is
        /// checked it is trimmed, because Find would otherwise look up a child path ending in a
        /// slash.
        /// </summary>
        private const string Gameplay = "GameApp/GameplayScreen/";

        public void Dispose()
        {
            // Static teardown of the game's clients; the wait below keeps a still-open Photon
            // connection out of the next test.
            CommunicationSystem.DisconnectAll();
            Until(() => !PhotonNetwork.IsConnected);
        }

        // A guest in the Game scene, connected and playing in the start location.
        private static Launching ToGameplay()
        {
            // Go waits 13 seconds instead of its default 16; the Until below covers whatever
            // loading is left, ending once the room is joined and the gameplay screen is active.
            var play = new Launching().Welcome().Go(wait: "13");
            Until(() => PhotonNetwork.InRoom && Launching.IsShown(Gameplay.TrimEnd('/')));
            return play;
        }

        // Another user's chat and voice clients, beside the game's services.
        private sealed class Other : IChatClientListener
        {
            /// <summary>
            /// Serves as the user id of both the chat and the voice client, and as the start of the
            /// voice room name used in the proposal test.
            /// </summary>
            public const int UserId = 404;
            public readonly ChatClient Chat;
            /// <summary>
            /// The voice client comes from a VoiceConnection component on a new GameObject, so it
            /// runs beside, and separately from, the game's own voice connection.
            /// </summary>
            public readonly LoadBalancingClient Voice = new GameObject("OtherVoice").AddComponent<VoiceConnection>().Client;
            /// <summary>
            /// Null until a private message deserializes to a VoiceChatEventData.
            /// </summary>
            public VoiceChatEventData Received;

            public Other()
            {
                Chat = new ChatClient(this);
                // Connects with the game's own AppVersion, since Photon only brings together
                // clients of the same app version.
                Chat.Connect(null, PhotonNetwork.PhotonServerSettings.AppSettings.AppVersion, new Photon.Chat.AuthenticationValues(UserId.ToString()));
                Voice.UserId = UserId.ToString();
                Voice.ConnectUsingSettings(PhotonNetwork.PhotonServerSettings.AppSettings);
                // Service leads the condition, so the chat client is pumped on every check while
                // both connections come up.
                Until(() => Service() && Chat.State == ChatState.ConnectedToFrontEnd && Voice.IsConnectedAndReady);
            }

            /// <summary>
            /// Always true, so it can head an &amp;&amp; condition and pump incoming chat messages
            /// (and with them OnPrivateMessage) on each check without changing the result.
            /// </summary>
            public bool Service()
            {
                Chat.Service();
                return true;
            }

            /// <summary>
            /// The event names 404 as its sender; roomName stays empty except for the
            /// JoinRoomCommand, which tells the game which voice room to join.
            /// </summary>
            public void Send(VoiceChatEventKind kind, string roomName = "") => Chat.SendPrivateMessage(
                UsersModel.CurrentUserIdAsString,
                SerializedData.Serialize(new VoiceChatEventData {SenderUserId = UserId, EventKind = kind, RoomName = roomName}));

            void IChatClientListener.OnConnected() { }
            void IChatClientListener.OnSubscribed(string[] channels, bool[] results) { }
            void IChatClientListener.OnGetMessages(string channel, string[] senders, object[] messages) { }
            /// <summary>
            /// A message of any other type gives null from the as cast, and ?? keeps the previous
            /// value, so only voice events overwrite Received.
            /// </summary>
            void IChatClientListener.OnPrivateMessage(string sender, object message, string channel) =>
                Received = SerializedData.Deserialize(message) as VoiceChatEventData ?? Received;
        }

        [Fact]
        public void AnAcceptedVoiceProposePutsBothUsersInOneVoiceRoom()
        {
            // The voice service is set up once a run (its recorder is the scene's): this test's run is a new one.
            typeof(VoiceService).GetField("_wasInit", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            var play = ToGameplay();
            var other = new Other();

            // The Propose reaches the game as a private chat message; the popup only appears once
            // Service has pumped the send.
            other.Send(VoiceChatEventKind.Propose);
            Until(() => other.Service() && Launching.IsShown("VoicePopups/_voiceProposedPopupSubview"));
            play.Play("click VoicePopups/_voiceProposedPopupSubview/_buttonYes");
            // The Yes click makes the game send ProposeAccepted back privately to user 404, where
            // OnPrivateMessage stores it.
            Until(() => other.Service() && other.Received?.EventKind == VoiceChatEventKind.ProposeAccepted);

            // The proposer's part, as its CommunicationSystem does: it makes the voice room and has the other join it.
            other.Voice.OpJoinOrCreateRoom(new EnterRoomParams {RoomName = "404_1", RoomOptions = new RoomOptions {PublishUserId = true}});
            // The room must exist before the join command below, since the game is expected to
            // join it rather than create it.
            Until(() => other.Voice.InRoom);
            other.Send(VoiceChatEventKind.JoinRoomCommand, "404_1");
            // Two players in the other's voice room means the game's voice client joined the same
            // room by the name it was sent.
            Until(() => other.Service() && VoiceService.IsInVoiceChat && other.Voice.CurrentRoom.Players.Count == 2);

            Assert.Equal("404_1", VoiceService.CurrentRoomName);
            Assert.False(Launching.IsShown("VoicePopups/_voiceProposedPopupSubview"));
            // Dispose only disconnects the game's clients, so the second user's chat and voice
            // clients are closed here.
            other.Chat.Disconnect();
            other.Voice.Disconnect();
        }

        [Fact]
        public void APhotoIsSavedToAFile()
        {
            // P, then Return, then two frames lead to the photo result subview asserted next.
            var play = ToGameplay().Play("key P\nkey Return\nframes 2");
            Assert.True(Launching.IsShown(Gameplay + "_recordingSubview/_photoResultSubview"));

            play.Play($"click {Gameplay}_recordingSubview/_photoResultSubview/_buttonSave");

            // LastSavedPath is read twice, to check the file exists and to delete it, so the temp
            // photo does not stay after a passing run.
            Assert.True(File.Exists(PhotoRecordingModule.LastSavedPath));
            Assert.Contains("Your photo is saved in the zMEET/Photo folder.", play.Show("BasicPopups/_messagePopupSubview"));
            File.Delete(PhotoRecordingModule.LastSavedPath);
        }

        [Fact]
        public void TheMapsClickTeleportsToTheChosenLocation()
        {
            // The second clone among the map items, whose tip the first assert checks reads Hall.
            const string Hall = "GamePopups/_mapPopupSubview/_transformItemsContainer/_mapItemPrefab(Clone)#2";
            var play = ToGameplay().Play("key L\nframes 2");
            Assert.Contains("_textTip  \"Hall\"", play.Show(Hall));

            play.Play($"click {Hall}/_button");

            // The target is the location whose map name id is LocationHall; the character must end
            // up within 5 units of its center.
            Vector3 center = NavigationSystem.GetLocationsForMap().First(l => l._nameOnMapLocalizationId == "LocationHall").GetCenter();
            Assert.True(Vector3.Distance(center, CharacterModule.GetMyLocalCharacter().transform.position) < 5f);
            Assert.False(Launching.IsShown("GamePopups/_mapPopupSubview"));
            // The teleport is also expected to switch the navigation room, to room 1, which may
            // come a few frames later.
            Until(() => NavigationSystem.RoomId == 1);
        }

        [Fact]
        public void RAndANumberKeyShowThatReactionOnMyCharacterUntilItHidesItself()
        {
            // The reaction object for the Alpha2 key, looked for under the local character's
            // clone.
            const string Reaction = "MyLocalCharacter(Clone)/Reaction2";
            var play = ToGameplay().Play("key R\nkey Alpha2\nframes 2");

            Assert.True(Launching.IsShown(Reaction));
            Assert.Contains("_toggleReactions  [x] toggle", play.Show(Gameplay + "ReactionsHudSubview"));
            // Waiting 5.5 seconds lets the reaction time out on its own; it is asserted hidden
            // without any further input.
            play.Play("wait 5.5");
            Assert.False(Launching.IsShown(Reaction));
        }

        [Fact]
        public void TheSettingsControlsChangeTheSettingsTheyName()
        {
            const string Game = "GameSettingsHudSubview/_gameSettingsTopSubview/";
            // A plain start with the two settings subviews added by script, without entering
            // gameplay; Minus lowers the video streams volume from 1 to the 0.9 checked below.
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

            // Each toggle is turned back, Escape closes the settings, and Equals raises the volume
            // from 0.9 back to 1.
            play.Play($"toggle {Game}_toggleBadges on\ntoggle {Game}_toggleThirdPersonPov on\ntoggle {Game}_togglePushToTalk off\nkey Escape\nkey Equals");
            Assert.True(SettingsModel.AreBadgesEnabled);
            Assert.True(CharacterModule.IsThirdPersonPov);
            Assert.Equal(1f, WorldModule.VideoStreamsVolume, 3);
        }
    }
}
