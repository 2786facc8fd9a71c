/*
 * Integration tests of the Game app against its server, chat and database layers. Connect loads
 * database.json and world.json, prepares the event and current user, and connects the
 * communication system. ToGame drives the launch screens instead. An OtherUser acts as a second
 * chat client, and both its Until and the static Frames.Until advance engine frames until a
 * condition holds. Dispose disconnects both clients and waits until Photon reports no connection,
 * so the next test starts unconnected.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CyveVik.App.Model.Players;
using CyveVik.App.Modules.Character;
using CyveVik.App.Modules.World.Model.Data;
using CyveVik.Core.Constants;
using CyveVik.Core.Model.Shared;
using CyveVik.Core.Model.Shared.Data;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Model.Users.Data;
using CyveVik.Core.Services.Chat;
using CyveVik.Core.Services.Chat.Model.Data;
using CyveVik.Core.Services.Server;
using CyveVik.Core.Systems.Communication;
using CyveVik.Core.Systems.Communication.Model.Data;
using CyveVik.Core.Systems.Navigation;
using CyveVik.Player;
using Firebase.Firestore;
using Photon.Pun;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using static CyveVik.Tests.Frames;

namespace CyveVik.Tests
{
    // The Game app connected to the server stand-in, with another user's chat client beside its ChatService.
    public class GameTests : IDisposable
    {
        /// <summary>
        /// Written into the StartEventObject, and later used to read the stored weather back from
        /// the server.
        /// </summary>
        private const int EventId = 1001;

        private OtherUser _other;

        public void Dispose()
        {
            CommunicationSystem.DisconnectAll();
            _other?.Client.Disconnect();
            Until(() => !PhotonNetwork.IsConnected);
        }

        // The Game app's systems as it connects, for the event, as its scene holds the world.
        internal static void Connect()
        {
            Engine.Reset();
            FirestoreStandIn.Load(File.ReadAllText(Path.Combine(Program.FindContent(), "database.json")));
            ServerService.Init();
            var start = ScriptableObject.CreateInstance<StartEventObject>();
            start._eventId = EventId;
            SharedModel.PrepareEventWith(start);
            UsersModel.PrepareCurrent(101, 0);
            World.Read(Path.Combine(Program.FindContent(), "world.json"));
            World.Hold("GameScene");
            GameScene.Hold();
            CommunicationSystem.Init();
            CommunicationSystem.Connect();
        }

        /// <summary>
        /// Goes through the welcome screen with wait "1". The tests then play "wait 12" and wait
        /// until Photon is in a room.
        /// </summary>
        internal static Launching ToGame() => new Launching().Welcome().Go(wait: "1");

        [Fact]
        public void TheGameSceneConnectsThenShowsGameplayChatAndAdminInTheStartLocationsRoom()
        {
            var play = ToGame();
            // Right after launch, the popup reads Connecting... and the connecting screen is up.
            // After the wait, the gameplay, chat and admin screens replace it. The player is then
            // in room 0, whose Photon room name is "0" and whose selected channel is Square.
            Assert.Contains("\"Connecting...\"", play.Show("BasicPopups"));
            Assert.True(Launching.IsShown("GameApp/ConnectingScreen"));

            play.Play("wait 12");
            Until(() => PhotonNetwork.InRoom);

            Assert.False(Launching.IsShown("GameApp/ConnectingScreen"));
            Assert.True(Launching.IsShown("GameApp/GameplayScreen"));
            Assert.True(Launching.IsShown("GameApp/ChatScreen"));
            Assert.True(Launching.IsShown("GameApp/AdminScreen"));
            Assert.False(Launching.IsShown("BasicPopups/_loadingPopupSubview"));
            Assert.Equal(0, NavigationSystem.RoomId);
            Assert.Equal("0", PhotonNetwork.CurrentRoom.Name);
            Assert.Equal("Square", ChatService.GetSelectedChannel().VisibleName);
        }

        [Fact]
        public void PingsReachBothWaysAndTheOtherIsObservedWithItsCharacterHiddenInItsOtherRoomUntilItExits()
        {
            ToGame().Play("wait 12");
            Until(() => PhotonNetwork.InRoom);
            // The other client listens on one channel and publishes on another. Its RoomArea
            // places it in room 1, area 1.
            _other = new OtherUser(null, 1, ".hdn.v.nr0");
            var otherBadge = new BadgeData {UserId = 303, Name = "Bo Lee", Version = 1};
            // The version is one above the room area data the game holds for user 303, so it
            // counts as newer.
            var otherRoom = new RoomAreaData {UserId = 303, RoomId = 1, AreaIndex = 1, Version = UsersModel.GetRoomAreaData(303).Version + 1};

            // The other pings again and again, as a client does, until the game has joined the channel and hears it.
            var frames = 0;
            // Publishes a ping on frames 0, 30, 60 and so on, until both sides have heard each
            // other. The game must observe 303, and the other client must have a ping from the
            // current user.
            _other.Until(() =>
            {
                if (frames++ % 30 == 0) _other.Publish(".hdn.v.nr1", new UserPingData {SenderUserId = 303, Badge = otherBadge, RoomArea = otherRoom});
                return PlayersModel.GetOtherObservedPlayers().Contains(303)
                    && _other.Received.OfType<UserPingData>().Any(p => p.SenderUserId == UsersModel.CurrentUserId);
            });

            Assert.Equal("Bo Lee", UsersModel.GetBadge(303).Name);
            Assert.Equal(new[] {UsersModel.CurrentUserId, 303}, PlayersModel.GetAllObservedPlayers());
            // 303 is in room 1 while the game stays in room 0, so its local character exists but
            // is inactive.
            Assert.False(CharacterModule.GetOtherLocalCharacter(303).gameObject.activeSelf);
            Assert.Equal("Guest Smith", _other.Received.OfType<UserPingData>().First(p => p.SenderUserId == UsersModel.CurrentUserId).Badge.Name);

            // An ExitGameData removes 303 from the observed players.
            _other.Publish(".hdn.v.nr1", new ExitGameData {SenderUserId = 303});
            _other.Until(() => !PlayersModel.GetOtherObservedPlayers().Contains(303));
        }

        [Fact]
        public void StoredDataForcedWhileTheChatConnectsReachesTheDatabaseAndAnotherClientTheOthersAreLost()
        {
            Connect();
            // Both data are changed before the chat connects: the weather with forceSend, the
            // objects without it. Afterwards the other client gets the weather with the same
            // version but never objects with ActiveIds 3. The server's stored weather holds that
            // version and StartHour 20.
            var weather = SharedModel.GetOrInitServer<WeatherData>(DataIds.Weather);
            weather.StartHour = 20;
            CommunicationSystem.SendServerShared(weather, forceSend: true);
            var sentVersion = weather.Version;
            var objects = SharedModel.GetOrInitServer<SpecialObjectsData>(DataIds.SpecialObjects);
            objects.ActiveIds = new[] {3};
            CommunicationSystem.SendServerShared(objects);

            // This client listens on the two shared-data channels.
            _other = new OtherUser(null, 1, ".hdn.sr.sh3", ".hdn.sr.sh4");
            _other.Until(() => _other.Received.OfType<WeatherData>().Any(w => w.StartHour == 20));

            Assert.Equal(sentVersion, _other.Received.OfType<WeatherData>().Single(w => w.StartHour == 20).Version);
            Assert.DoesNotContain(_other.Received.OfType<SpecialObjectsData>(), o => o.ActiveIds.Contains(3));
            WeatherData stored = null;
            // The error callback rethrows, so a failed request fails the test. stored is read
            // straight after the call.
            ServerService.RequestEventSharedData<WeatherData>(EventId, DataIds.Weather, d => stored = d, e => throw e);
            Assert.Equal(sentVersion, stored.Version);
            Assert.Equal(20, stored.StartHour);
        }

        [Fact]
        public void AnOlderVersionOfAStoredDataDoesNotOverwriteANewerOne()
        {
            Connect();
            _other = new OtherUser(null, 1);
            // Waits until the chat service no longer needs to connect, before anything is
            // published.
            _other.Until(() => !ChatService.NeedToConnect);

            // Version 1000 is applied first, then 999 is sent. The special objects data is
            // published after the stale weather and is waited for, so the check below runs after
            // the 999 weather was sent. StartHour staying 7 shows that version was not applied.
            _other.Publish(".hdn.sr.sh3", new WeatherData {Version = 1000, StartHour = 7});
            Until(() => SharedModel.GetOrInitServer<WeatherData>(DataIds.Weather).Version == 1000);
            _other.Publish(".hdn.sr.sh3", new WeatherData {Version = 999, StartHour = 8});
            _other.Publish(".hdn.sr.sh4", new SpecialObjectsData {Version = 1000, ActiveIds = new[] {5}});
            Until(() => SharedModel.GetOrInitServer<SpecialObjectsData>(DataIds.SpecialObjects).Version == 1000);

            Assert.Equal(7, SharedModel.GetOrInitServer<WeatherData>(DataIds.Weather).StartHour);
        }

        [Fact]
        public void ARoomChangeSubscribesTheRoomsChannelsAndLeavesThoseOfTheRoomLeft()
        {
            Connect();
            _other = new OtherUser(null, 1);
            var subscribed = new List<string>();
            var pings = new List<int>();
            Action<VisibleChannelData> roomSubscribed = c => subscribed.Add(c.VisibleName);
            Action<UserPingData> pinged = p => pings.Add(p.SenderUserId);
            // Records the VisibleName of every channel this event reports. The test waits for Hall
            // and then Stage to appear.
            ChatService.OnMessagesRemoved += roomSubscribed;
            ChatService.DataEvents.AddHandler(pinged);

            // At (25, 0, 25) the game observes rooms 1 and 0, and its room channel is Hall. A ping
            // on the channel published to next still reaches DataEvents.
            NavigationSystem.TrackPositionOnce(new Vector3(25, 0, 25));
            _other.Until(() => subscribed.Contains("Hall"));
            _other.Publish(".hdn.v.nr0", new UserPingData {SenderUserId = 303});
            _other.Until(() => pings.Contains(303));

            Assert.Equal(new[] {1, 0}, NavigationSystem.RoomsToObserve);
            Assert.Equal("Hall", ChatService.GetRoomChannelIfPresent().VisibleName);

            // At (-30, 0, 20) only room 2 is observed, and Stage is both selected and the only
            // visible channel. The channel pinged before is no longer subscribed.
            NavigationSystem.TrackPositionOnce(new Vector3(-30, 0, 20));
            _other.Until(() => subscribed.Contains("Stage"));
            // The handlers are detached from these static events so they do not outlive the test.
            ChatService.OnMessagesRemoved -= roomSubscribed;
            ChatService.DataEvents.RemoveHandler(pinged);

            Assert.Equal(new[] {2}, NavigationSystem.RoomsToObserve);
            Assert.Equal("Stage", ChatService.GetSelectedChannel().VisibleName);
            Assert.Single(ChatService.GetVisibleChannels());
            Assert.False(ChatService.IsSubscribedTo(".hdn.v.nr0"));
        }
    }
}
