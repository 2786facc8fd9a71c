/*
 * Drives the Admin screen of the Game scene through Launching scripts and checks its effects on a
 * second chat client, on the static models and on the event data that the server stores. ToGame
 * resets the static data, enters the event and waits for the room channel; only then does it
 * create the other client. Stored reads back the server's copy for event 1001. Dispose waits for
 * Photon to disconnect before the other client leaves.
 */
using System;
using System.Linq;
using CyveVik.App.Modules.World;
using CyveVik.App.Modules.World.Model.Data;
using CyveVik.Core.Constants;
using CyveVik.Core.Model.Shared;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Services.Chat;
using CyveVik.Core.Services.Chat.Constants;
using CyveVik.Core.Services.Server;
using CyveVik.Core.Systems.Communication;
using CyveVik.Core.Systems.Communication.Model.Data;
using Photon.Pun;
using Xunit;

namespace CyveVik.Tests
{
    // The Admin screen of the admin (content/accounts.json) or of a guest, with another user's chat client beside it.
    public class AdminTests : IDisposable
    {
        private const string Admin = "GameApp/AdminScreen/";
        /// <summary>
        /// The video streams' first item, cloned from its prefab.
        /// </summary>
        private const string Item = Admin + "_videoStreamsSubview/_transformItemsContainer/_videoStreamItemPrefab(Clone)/";

        /// <summary>
        /// Created by ToGame after the room channel exists.
        /// </summary>
        private OtherUser _other;

        public void Dispose()
        {
            CommunicationSystem.DisconnectAll();
            // Polls frame by frame until PhotonNetwork no longer reports a connection.
            Frames.Until(() => !PhotonNetwork.IsConnected);
            _other?.Client.Disconnect();
        }

        // The admin, or a guest, in the first event's Game scene; the video streams' item holds its test button's text
        // and image, as its prefab does.
        private Launching ToGame(bool asAdmin, params string[] channels)
        {
            var play = new Launching();
            // The stored data and test streams that other tests leave in the static models (a test stream without its
            // chromakey data would stop the video streams' item).
            SharedModel.ResetData();
            WorldModule.StopUsingTestVideoStreamsData(1);
            WorldModule.StopUsingTestVideoStreamsData(2);
            play.Welcome(asAdmin).Go("", "Ann Smith", "13");
            // The other client is created only after the game has its room channel.
            Frames.Until(() => ChatService.GetRoomChannelIfPresent() != null);
            _other = new OtherUser(null, 0, channels);
            return play;
        }

        /// <summary>
        /// Returns what the success callback set before RequestEventSharedData returned, or null if
        /// it has not run yet; the failure callback rethrows its exception.
        /// </summary>
        private static T Stored<T>(int dataId) where T : CyveVik.Libs.SerializationLib.Data.Stored.Shared.ServerSharedData, new()
        {
            T stored = null;
            ServerService.RequestEventSharedData<T>(1001, dataId, d => stored = d, e => throw e);
            return stored;
        }

        [Fact]
        public void AWeatherSentShowsItWasSentAndIsStoredWithAHigherVersion()
        {
            var play = ToGame(true);
            // The version before the send, to compare with afterwards.
            int version = SharedModel.GetOrInitServer<WeatherData>(DataIds.Weather).Version;

            play.Play($@"type {Admin}_weatherSubview/_inputFieldStartHour 21
                type {Admin}_weatherSubview/_inputFieldSpeed 0
                click {Admin}_weatherSubview/_buttonSend");
            // Waits for the sent indicator; the sending one must be gone by then.
            _other.Until(() => Launching.IsShown(Admin + "_weatherSubview/_gameObjectSent"));

            Assert.False(Launching.IsShown(Admin + "_weatherSubview/_gameObjectSending"));
            var weather = SharedModel.GetOrInitServer<WeatherData>(DataIds.Weather);
            Assert.True(weather.Version > version);
            var stored = Stored<WeatherData>(DataIds.Weather);
            // The server's copy holds the typed hour and speed and the same version as the model.
            Assert.Equal((21f, 0f, weather.Version), (stored.StartHour, stored.Speed, stored.Version));
        }

        [Fact]
        public void AVideoStreamsYoutubeIdIsTurnedIntoItsStreamUrlAndSent()
        {
            // Subscribes to the video streams' shared channel, where the sent VideoStreamsData
            // arrives.
            var play = ToGame(true, ChannelNames.ServerSharedPrefix + DataIds.VideoStreams);

            // The Get URL button turns the typed id into a stream URL; the one-second wait lets it
            // arrive before the send.
            play.Play($@"type {Item}_inputFieldYoutubeId keynote1
                type {Item}_inputFieldRequestedHeight 720
                click {Item}_buttonGetUrl
                wait 1
                type {Item}_inputFieldVolumeMultiplier 1
                type {Item}_inputFieldTime 0
                toggle {Item}_toggleSelected on
                click {Admin}_videoStreamsSubview/_buttonSend");
            _other.Until(() => _other.Received.OfType<VideoStreamsData>().Any());

            const string url = "https://video-cdn.example/keynote-720.mp4";
            Assert.Equal(url, _other.Received.OfType<VideoStreamsData>().Single().VideoStreams.Single().DirectUrl);
            // The server keeps the same URL that the other client received.
            Assert.Equal(url, Stored<VideoStreamsData>(DataIds.VideoStreams).VideoStreams.Single().DirectUrl);
        }

        [Fact]
        public void AVideoStreamSentWithItsChromakeyOnShowsOnTheChromakeyMaterialWithItsValuesElseOnTheUnlitOne()
        {
            // The performer shows stream 1, the item that is sent below.
            var play = ToGame(true).Play("add VideoStreamPerformer GameApp\nset GameApp/VideoStreamPerformer _videoId 1");
            var screen = Launching.Find("GameApp/VideoStreamPerformer").GetComponent<UnityEngine.Renderer>();

            play.Play($@"type {Item}_inputFieldUrl https://cdn.example/stage.m3u8
                type {Item}_inputFieldRequestedHeight 720
                type {Item}_inputFieldVolumeMultiplier 1
                type {Item}_inputFieldTime 0
                toggle {Item}_toggleSelected on
                toggle {Item}_chromakeySettingsItem/_toggleUseChromakey on
                click {Admin}_videoStreamsSubview/_buttonSend");
            _other.Until(() => screen.sharedMaterial?.name == "_materialChromakeyShared");

            var material = screen.sharedMaterial;
            // With chromakey switched on and no values typed, the item sends these values, and the
            // material must hold them.
            Assert.Equal((0.2f, 1f, 0.84f, 3), (material.GetFloat("_MaxDeviationFromTargetHue"),
                material.GetFloat("_MaxDeviationFromTargetSaturation"), material.GetFloat("_MaxDeviationFromTargetValue"),
                material.GetInt("_DistanceFactorTransition")));

            // Sending the same stream with chromakey off switches the performer to the unlit
            // material.
            play.Play($@"toggle {Item}_chromakeySettingsItem/_toggleUseChromakey off
                click {Admin}_videoStreamsSubview/_buttonSend");
            _other.Until(() => screen.sharedMaterial.name == "_materialUnlitShared");
        }

        [Fact]
        public void TheAdminsRoleToggleSendsTheFoundUserItsNewRoles()
        {
            // The search request reaches the other client on the volatile shared channel, and the
            // other client answers any request whose text begins its name.
            var play = ToGame(true, ChannelNames.VolatileSharedName);
            const string players = Admin + "_playersRolesSubview/";

            // Typing the first letters of the other user's name starts a search; the wait lets it
            // run.
            play.Play($@"type {players}_searchPerformer/_inputFieldSearch Bo
                wait 1.5");
            _other.Until(() => Launching.IsShown(players + "_transformItemsContainer/_playerItemPrefab(Clone)"));
            play.Play($@"click {players}_transformItemsContainer/_playerItemPrefab(Clone)/_buttonToSelectPlayer
                toggle {players}_selectedUserRolesList/_transformTogglesContainer/WeatherAdmin on");
            _other.Until(() => _other.Received.OfType<PlayerRoleCommandData>().Any());

            var command = _other.Received.OfType<PlayerRoleCommandData>().Single();
            // Role id n is bit n-1 of the mask; the other user gets only WeatherAdmin.
            Assert.Equal((OtherUser.Id, 1L << (PlayerRoleIds.WeatherAdmin - 1)), (command.UserId, command.PlayerRolesMask));
            // The found player's item lists the new role.
            Assert.Contains("\"Roles: WeatherAdmin; \"", play.Show(players + "_transformItemsContainer"));
        }

        [Fact]
        public void AUserGetsTheAdminSubviewsOfTheRolesThatTheAdminGivesIt()
        {
            var play = ToGame(false);
            // A guest starts with every child of the Admin screen inactive.
            Assert.Equal(0, Launching.Find("GameApp/AdminScreen").transform.Cast<UnityEngine.Transform>().Count(t => t.gameObject.activeSelf));
            var command = new PlayerRoleCommandData {UserId = UsersModel.CurrentUserId, PlayerRolesMask = 1L << (PlayerRoleIds.WeatherAdmin - 1)};

            // A user without Admin or PlayerRolesAdmin changes no one's roles.
            _other.Ping();
            _other.SendPrivate(UsersModel.CurrentUserId, command);
            // The wait gives the ignored command time to be handled.
            play.Play("wait 1");
            Assert.False(UsersModel.HasCurrentPlayerRole(PlayerRoleIds.WeatherAdmin));

            // A ping carrying PlayerRolesAdmin gives the other user the right to change roles.
            _other.Ping(1L << (PlayerRoleIds.PlayerRolesAdmin - 1));
            _other.SendPrivate(UsersModel.CurrentUserId, command);
            _other.Until(() => Launching.IsShown(Admin + "_weatherSubview"));

            Assert.True(UsersModel.HasCurrentPlayerRole(PlayerRoleIds.WeatherAdmin));
            // WeatherAdmin alone shows the weather subview but not the players' roles subview.
            Assert.False(Launching.IsShown(Admin + "_playersRolesSubview"));
        }
    }
}
