/*
 * Plays the Game scene as a guest or as the admin and checks the local character, room and area
 * navigation, eye modes, another player joining through a second Photon LoadBalancingClient, the
 * weather's sun and the video stream performer. ToGame sends the start screens a setup script that
 * puts the dressing room's category toggles and avatar item toggles into ToggleGroups before Go
 * runs. Input is script text such as "key", "pointer", "wait" and "frames" passed to Play, and
 * ClickOn turns a world point into such lines. Dispose disconnects the extra client and all
 * communication, then advances one engine frame.
 */
using System;
using System.Globalization;
using System.Linq;
using CyveVik.App.Model.Eye;
using CyveVik.App.Model.Eye.Enumerations;
using CyveVik.App.Modules.Character;
using CyveVik.App.Modules.World;
using CyveVik.App.Modules.World.Model.Data;
using CyveVik.Core.Model.Cameras;
using CyveVik.Core.Model.Shared;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Services.Network.Model.Utils;
using CyveVik.Core.Services.Server;
using CyveVik.Core.Systems.Communication;
using CyveVik.Core.Systems.Navigation;
using Photon.Pun;
using Photon.Realtime;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using Xunit;
using static CyveVik.Tests.Frames;

namespace CyveVik.Tests
{
    // The Game scene reached from the start as a user would, with the user's character in the world.
    public class CharactersTests : IDisposable
    {
        /// <summary>
        /// This is the dressing room screen's path prefix; TrimEnd('/') gives the object itself for
        /// set and add.
        /// </summary>
        private const string Room = "PreparingApp/DressingRoomScreen/";
        /// <summary>
        /// Only the joining test sets this, so Dispose uses ?.
        /// </summary>
        private LoadBalancingClient _other;

        public void Dispose()
        {
            _other?.Disconnect();
            CommunicationSystem.DisconnectAll();
            UnityEngine.StandIn.Engine.Frame();
        }

        // A guest, or the admin in the private event (where the admin's role lets it fly the drone).
        private static Launching ToGame(bool asAdmin = false)
        {
            // The admin first toggles the events list on. The script then sets two category
            // toggles, puts both in one ToggleGroup, and gives the avatar item prefab's toggle a
            // group under the scroll rect.
            return new Launching().Welcome(asAdmin).Go($@"{(asAdmin ? "toggle LaunchingApp/EventsScreen/_toggleEvents on" : "")}
                set {Room.TrimEnd('/')} _togglesCategories 2
                add ToggleGroup {Room.TrimEnd('/')}
                set {Room}_togglesCategories[0] m_Group {Room}ToggleGroup
                set {Room}_togglesCategories[1] m_Group {Room}ToggleGroup
                add ToggleGroup {Room}_scrollRect
                set {Room}_avatarItemPrefab/_toggle m_Group {Room}_scrollRect/ToggleGroup");
        }

        // Another player (303) through its own Photon client, joined to my room (0) until the game shows its character.
        internal static LoadBalancingClient OtherInMyRoom()
        {
            // User id 303 is the one GetOtherLocalCharacter(303) looks up below.
            var other = new LoadBalancingClient {UserId = "303"};
            other.ConnectUsingSettings(PhotonNetwork.PhotonServerSettings.AppSettings);
            Until(() => other.IsConnectedAndReady);
            // The client joins or creates room 0's room name; Photon's PublishUserId shares its
            // user id with the room's players.
            other.OpJoinOrCreateRoom(new EnterRoomParams
            {
                RoomName = RoomUtil.GetRoomName(0), RoomOptions = new RoomOptions {PublishUserId = true}
            });
            // This returns only once the game has built the other player's character.
            Until(() => CharacterModule.GetOtherLocalCharacter(303) != null);
            return other;
        }

        // The pointer on the screen point that shows a place of the world, then a click.
        private static string ClickOn(Vector3 place)
        {
            // Viewport coordinates run from 0 to 1 and are scaled by the screen size to pixels;
            // for example, (0.5, 0.25) on a 1920×1080 screen gives 960, 270.
            Vector3 view = CamerasModel.MainCamera.WorldToViewportPoint(place);
            // The invariant culture writes '.' as the decimal separator whatever the machine's
            // locale.
            string x = (view.x * Screen.width).ToString(CultureInfo.InvariantCulture);
            string y = (view.y * Screen.height).ToString(CultureInfo.InvariantCulture);
            return $"pointer {x} {y}\nwait 0.5\nkey Mouse0";
        }

        [Fact]
        public void MyCharacterStandsAtTheStartLocationWithMyAvatarAndBadge()
        {
            var play = ToGame();

            var mine = CharacterModule.GetMyLocalCharacter();
            // The character must be within 4.5 units of location 0's center, in room 0, with its
            // avatar loaded.
            Assert.InRange(Vector3.Distance(NavigationSystem.GetLocation(0).GetCenter(), mine.Position), 0f, 4.5f);
            Assert.Equal(0, NavigationSystem.RoomId);
            Assert.True(mine.WasAvatarLoaded);
            string shown = play.Show("MyLocalCharacter(Clone)");
            Assert.Contains("Avatar1(Clone)", shown);
            Assert.Contains("_textName  \"Guest Smith\"", shown);
        }

        [Fact]
        public void AFloorClickWalksMyCharacterIntoAnotherRoomAndItsArea()
        {
            var play = ToGame();
            var target = new Vector3(18f, 0f, 32f);

            // Two seconds after the click, the character is still in room 0 and more than 20 units
            // away, so the walk takes time.
            play.Play(ClickOn(target) + "\nwait 2");
            var mine = CharacterModule.GetMyLocalCharacter();
            Assert.Equal(0, NavigationSystem.RoomId);
            Assert.True(Vector3.Distance(target, mine.Position) > 20f);

            // Thirteen seconds later the character is within 0.5 units of the target, in room 1,
            // area 3, and UsersModel agrees with NavigationSystem.
            play.Play("wait 13");
            Assert.True(Vector3.Distance(target, mine.Position) < 0.5f);
            Assert.Equal(1, NavigationSystem.RoomId);
            Assert.Equal(1, UsersModel.CurrentRoomArea.RoomId);
            Assert.Equal(NavigationSystem.AreaIndex, UsersModel.CurrentRoomArea.AreaIndex);
            Assert.Equal(3, NavigationSystem.AreaIndex);
        }

        [Fact]
        public void KeysWalkAndJumpAndTabFliesTheDroneForItsRoleOnly()
        {
            var play = ToGame();
            var mine = CharacterModule.GetMyLocalCharacter();
            Vector3 start = mine.Position;

            // W is held for one second, and the character must move between 3.4 and 3.8 units.
            play.Play("key W 1\nwait 1.5");
            Assert.InRange(Vector3.Distance(start, mine.Position), 3.4f, 3.8f);
            // 0.3 seconds after Space the character is above 0.5 units, and one second later it is
            // back at height 0.
            play.Play("key Space\nwait 0.3");
            Assert.True(mine.Position.y > 0.5f);
            play.Play("wait 1");
            Assert.Equal(0f, mine.Position.y);

            // For a guest, Tab leaves the eye in avatar mode, because the drone needs the admin's
            // role.
            play.Play("key Tab\nwait 0.5");
            Assert.Equal(EyeMode.Avatar, EyeModel.CurrentMode);
            // Disconnecting here lets the same test enter again as the admin; the later Dispose by
            // xUnit runs again.
            Dispose();

            play = ToGame(asAdmin: true);
            Vector3 camera = CamerasModel.MainCameraTransform.position;
            // For the admin, Tab switches to the drone, and holding U for one second moves the
            // camera more than 6 units.
            play.Play("key Tab\nwait 0.5\nkey U 1\nwait 1.5");
            Assert.Equal(EyeMode.Drone, EyeModel.CurrentMode);
            Assert.True(Vector3.Distance(camera, CamerasModel.MainCameraTransform.position) > 6f);
            play.Play("key Tab\nwait 0.5");
            Assert.Equal(EyeMode.Avatar, EyeModel.CurrentMode);
        }

        [Fact]
        public void AnotherPlayerJoiningMyRoomGetsACharacterThatGoesWhenItLeaves()
        {
            ToGame();
            _other = OtherInMyRoom();
            // Exactly one other character exists, and it belongs to user 303.
            Assert.Equal(303, CharacterModule.GetOtherLocalCharacters().Single().UserId);

            _other.Disconnect();
            // The wait lasts until both the character is removed and the client reports it is
            // disconnected.
            Until(() => CharacterModule.GetOtherLocalCharacter(303) == null && !_other.IsConnected);
            Assert.Empty(CharacterModule.GetOtherLocalCharacters());
            // No root object of that character's clone name may remain in the scene.
            Assert.DoesNotContain(UnityEngine.StandIn.Engine.Roots, r => r.name == "OtherLocalCharacter(Clone)");
        }

        [Fact]
        public void TheWeatherSetsTheHourOfTheSunFromItsStartHourSpeedAndServerTime()
        {
            var play = ToGame();

            // Each WeatherData handled below gets a version above the current one, first +1 and
            // then +2.
            int version = SharedModel.GetOrInitServer<WeatherData>(3).Version;
            // Start hour 6, speed 2, server time half an hour back; the sun is expected at −15°
            // pitch with its light off.
            SharedModel.Handle(new WeatherData {StartHour = 6, Speed = 2, ServerTime = ServerService.GetServerTime() - 1800, Version = version + 1});
            // Two frames let the day-night performer apply the new data.
            play.Play("frames 2");

            var sun = Launching.Find("DayNightPerformer/_transformSun").transform;
            // DeltaAngle maps localEulerAngles.x from 0–360 to −180–180, so 345° compares as −15°,
            // to one decimal.
            Assert.Equal(-15f, Mathf.DeltaAngle(0f, sun.localEulerAngles.x), 1);
            Assert.False(sun.GetComponentInChildren<Light>().enabled);

            // Start hour 12, speed 0, at the current server time; the sun is expected at 60° with
            // its light on.
            SharedModel.Handle(new WeatherData {StartHour = 12, Speed = 0, ServerTime = ServerService.GetServerTime(), Version = version + 2});
            play.Play("frames 2");
            Assert.Equal(60f, Mathf.DeltaAngle(0f, sun.localEulerAngles.x), 1);
            Assert.True(sun.GetComponentInChildren<Light>().enabled);
        }

        [Fact]
        public void AVideoStreamPlaysOnTheScreenOfItsIdInItsRoomAndTheTestDataTakesItsPlace()
        {
            // The added performer shows video id 2, so only the second stream below is expected on
            // it.
            var play = ToGame().Play("add VideoStreamPerformer GameApp\nset GameApp/VideoStreamPerformer _videoId 2");
            Func<MediaPlayer> player = () => Launching.Find("GameApp/VideoStreamPerformer").GetComponentInChildren<MediaPlayer>();

            // Two streams arrive in one VideoStreamsData, and the performer must pick the one
            // whose VideoId matches its own.
            SharedModel.Handle(new VideoStreamsData
            {
                Version = SharedModel.GetOrInitServer<VideoStreamsData>(2).Version + 1, VideoStreams =
                {
                    new VideoStreamData {VideoId = 1, DirectUrl = "https://cdn.example/stage.m3u8"},
                    new VideoStreamData {VideoId = 2, DirectUrl = "https://cdn.example/hall.m3u8"}
                }
            });
            play.Play("frames 2");
            Assert.Equal("https://cdn.example/hall.m3u8", player().MediaPath.Path);
            Assert.True(player().Control.IsPlaying());

            // Test data for id 2 replaces the stream at once, and stopping it restores the
            // server's URL.
            WorldModule.UseVideoStreamTestData(new VideoStreamData {VideoId = 2, DirectUrl = "https://cdn.example/test.mp4"});
            Assert.Equal("https://cdn.example/test.mp4", player().MediaPath.Path);
            WorldModule.StopUsingTestVideoStreamsData(2);
            Assert.Equal("https://cdn.example/hall.m3u8", player().MediaPath.Path);

            // With the performer's room set to 1, its player is expected to be stopped.
            play.Play("set GameApp/VideoStreamPerformer _roomId 1");
            WorldModule.UseVideoStreamTestData(new VideoStreamData {VideoId = 1, DirectUrl = "https://cdn.example/test.mp4"});
            Assert.False(player().Control.IsPlaying());

            // Back in its room within a second of the stop: the stop's delayed close leaves the new play alone.
            play.Play("set GameApp/VideoStreamPerformer _roomId 0");
            // After the stop, and 1.5 seconds of waiting, the server's stream must still be the
            // one set.
            WorldModule.StopUsingTestVideoStreamsData(1);
            play.Play("wait 1.5");
            Assert.Equal("https://cdn.example/hall.m3u8", player().MediaPath.Path);
        }
    }
}
