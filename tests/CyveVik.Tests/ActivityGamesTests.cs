using System;
using System.Linq;
using CyveVik.Activities.Model;
using CyveVik.Activities.Model.Data;
using CyveVik.Activities.Model.Data.Activities;
using CyveVik.Activities.Model.Enumerations;
using CyveVik.Activities.Modules.Skirmish.Model.Data;
using CyveVik.Activities.Modules.Snowballs.Model.Data;
using CyveVik.App.Modules.Character;
using CyveVik.Core.Constants;
using CyveVik.Core.Model.Activities;
using CyveVik.Core.Model.Cameras;
using CyveVik.Core.Model.Shared;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Services.Chat.Constants;
using CyveVik.Core.Services.Network.Model.Utils;
using CyveVik.Core.Services.Server;
using CyveVik.Core.Systems.Communication;
using CyveVik.Libs.SerializationLib.Data;
using Photon.Chat;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace CyveVik.Tests
{
    // The activities' games played in the Game scene: snowballs, paintball and the contest.
    public class ActivityGamesTests : IDisposable
    {
        private LoadBalancingClient _other;
        private ChatClient _chat;

        public void Dispose()
        {
            _chat?.Disconnect();
            if (_other != null)
            {
                // Its character goes as it leaves, before the next test's world.
                _other.Disconnect();
                Until(() => !CharacterModule.GetOtherLocalCharacters().Any());
            }
            CommunicationSystem.DisconnectAll();
            Engine.Frame();
        }

        // A guest in the Game scene, with the scene's activity lines; another player in the room when asked.
        private Launching ToGame(string scene, bool withOther = false)
        {
            var play = new Launching().Play(@"wait 1
                click LaunchingApp/SelectLanguageScreen/_buttonNext
                click LaunchingApp/WelcomeScreen/_buttonAsGuest
                wait 0.5
                click LaunchingApp/EventsScreen/_transformItemsContainer/_eventItemPrefab(Clone)/_buttonGo
                wait 10
                type PreparingApp/BadgeScreen/_inputName Guest Smith
                toggle PreparingApp/BadgeScreen/_togglePolicy on
                click PreparingApp/BadgeScreen/_buttonNext
                wait 2
                click PreparingApp/DressingRoomScreen/_buttonNext
                wait 16");
            // Every activity asleep, its data gone, as in a new event.
            Store();
            ActivitiesModel.ResetData();
            play.Play("add CoreActivitiesModule GameApp\n" + scene);
            if (withOther)
            {
                _other = new LoadBalancingClient {UserId = "303"};
                _other.ConnectUsingSettings(PhotonNetwork.PhotonServerSettings.AppSettings);
                Until(() => _other.IsConnectedAndReady);
                _other.OpJoinOrCreateRoom(new EnterRoomParams
                {
                    RoomName = RoomUtil.GetRoomName(0), RoomOptions = new RoomOptions {PublishUserId = true}
                });
                Until(() => CharacterModule.GetOtherLocalCharacter(303) != null);
            }
            return play;
        }

        // Activity 0 woken by the admin (the activities' stored states, shared data 5) with its settings: it runs.
        private static void Run<T>(T settings) where T : BaseSettingsData, new()
        {
            var activities = SharedModel.GetOrInitServer<ActivitiesData>(5);
            activities.NonSleepingActivities.Add(new ActivityData {ActivityId = 0, StartServerTime = ServerService.GetServerTime()});
            CommunicationSystem.SendServerShared(activities);
            settings.ActivityId = 0;
            settings.DataId = 1;
            CommunicationSystem.SendServerActivity(settings);
            Until(() => ActivitiesStatesModel.GetActivityState(0) == ActivityState.Running);
        }

        // The activities' states as the admin stores them (shared data 5).
        private static void Store(params ActivityData[] nonSleeping)
        {
            var data = new ActivitiesData {Version = SharedModel.GetOrInitServer<ActivitiesData>(5).Version + 1};
            data.NonSleepingActivities.AddRange(nonSleeping);
            SharedModel.Handle(data);
        }

        // The other player's character where my character looks, that far ahead.
        private static void PutOtherAhead(float distance)
        {
            var mine = CharacterModule.GetMyLocalCharacter().transform;
            CharacterModule.GetOtherLocalCharacter(303).transform.position = mine.position + distance * mine.forward;
        }

        [Fact]
        public void ASnowballThatHitsAnotherPlayerScoresForTheThrower()
        {
            var play = ToGame(@"add SnowballsActivityEntity GameApp
                add SnowballLauncher GameApp/GameplayScreen", withOther: true);
            Run(new SnowballsSettingsData());
            PutOtherAhead(7f);

            play.Play("press GameApp/GameplayScreen/SnowballLauncher\nwait 2\nrelease GameApp/GameplayScreen/SnowballLauncher\nwait 2");

            Assert.Equal(1, ScoreboardModel.GetOwnVisualScore(0));
            var row = ScoreboardModel.GetScoreboard(0).Rows.Single();
            Assert.Equal((UsersModel.CurrentUserId, 17f), (row.OwnerId, row.TotalScore));
        }

        [Fact]
        public void APaintballStrikeCountsForTheShooterAndPaintsTheStruckPlayer()
        {
            const string Provider = "GameApp/PaintballActivityIdProvider";
            var play = ToGame($@"add PaintballActivityEntity GameApp
                add PaintballActivityIdProvider GameApp
                add BulletsSpawningPerformer GameApp
                set GameApp/BulletsSpawningPerformer _activityIdProvider {Provider}
                set GameApp/BulletsSpawningPerformer/_bulletPrefab _activityIdProvider {Provider}
                add BulletsStrikingPerformer GameApp
                set GameApp/BulletsStrikingPerformer _activityIdProvider {Provider}
                set GameApp/BulletsStrikingPerformer _transformRifleSight MainCamera
                add InventoryItem GameApp/GameplayScreen
                set GameApp/GameplayScreen/InventoryItem _activityIdProvider {Provider}", withOther: true);
            // My avatar's body, its material masked for the paint's detail, as the avatar's art holds it.
            var body = CharacterModule.GetMyLocalCharacter().GetComponentInChildren<Animator>().gameObject.AddComponent<SkinnedMeshRenderer>();
            var skin = new Material();
            skin.SetTexture(ShadersProperties.IdDetailMask, new Texture2D(2, 2));
            body.sharedMaterials = new[] {skin};
            Run(new PaintballSettingsData());

            // The rifle, once made, strikes where I look, at the other player.
            var sight = CamerasModel.MainCameraTransform;
            Vector3 aim = sight.position + (sight.position.y - 1f) / -sight.forward.y * sight.forward;
            CharacterModule.GetOtherLocalCharacter(303).transform.position = new Vector3(aim.x, 0f, aim.z);
            play.Play("wait 2.5\nclick GameApp/GameplayScreen/InventoryItem/_buttonApply");
            // The bullet flies in the servers' time.
            Until(() => ScoreboardModel.GetOwnVisualScore(0) == 1);

            // The other player's strike on me: my count of strikes taken rises, and my character takes that level's paint.
            _chat = new ChatClient(new NoListener());
            _chat.Connect(PhotonNetwork.PhotonServerSettings.AppSettings.AppVersion, "303");
            Until(() =>
            {
                _chat.Service();
                return _chat.State == ChatState.ConnectedToFrontEnd;
            });
            _chat.PublishMessage(ChannelNames.VolatileActivityPrefix + 0, SerializedData.Serialize(new BulletOtherPlayerVolatileData
            {
                ActivityId = 0, SenderUserId = 303, OtherId = UsersModel.CurrentUserId, PositionRelativeToPlayer = Vector3.up
            }));
            Until(() => body.sharedMaterials[0].GetTexture(ShadersProperties.IdDetailMask).name == "PaintingMask1");
            Assert.Equal(1, UsersModel.CurrentUniversalSession.Data.Int);
        }

        // The other user's chat client, which only sends.
        private sealed class NoListener : IChatClientListener
        {
            void IChatClientListener.OnConnected() { }
            void IChatClientListener.OnSubscribed(string[] channels, bool[] results) { }
            void IChatClientListener.OnGetMessages(string channel, string[] senders, object[] messages) { }
            void IChatClientListener.OnPrivateMessage(string sender, object message, string channel) { }
        }

        private static void Until(Func<bool> done)
        {
            for (var clock = System.Diagnostics.Stopwatch.StartNew(); !done() && clock.ElapsedMilliseconds < 5000;)
            {
                Engine.Frame();
            }
            Assert.True(done());
        }
    }
}
