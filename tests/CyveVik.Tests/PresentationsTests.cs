/*
 * Runs activity scenarios in the Game scene with a second client, OtherUser, which publishes to
 * and receives from the same channels as user 303. Start brings the guest into the game, puts
 * every activity asleep, adds the scene objects a test needs through scripted lines, and pings as
 * 303 until the game observes that user. Wake then stores settings for activity 0 and wakes it
 * both on the server and here. Tests wait through Until on the other client, publish data as 303
 * and check the scene by path. Dispose has 303 leave, puts activities asleep again and disconnects
 * both clients, so one run does not spill into the next test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CyveVik.Activities.Model;
using CyveVik.Activities.Model.Data;
using CyveVik.Activities.Model.Data.Activities;
using CyveVik.Activities.Model.Utils;
using CyveVik.Activities.Modules.Flipchart.Components;
using CyveVik.Activities.Modules.Flipchart.Entities;
using CyveVik.Activities.Modules.Flipchart.Model;
using CyveVik.Activities.Modules.Flipchart.Model.Data;
using CyveVik.Activities.Model.Data.Scoreboard;
using CyveVik.Activities.Modules.Gathering.Model.Data;
using CyveVik.Activities.Modules.GreetingCards.Model;
using CyveVik.Activities.Modules.GreetingCards.Model.Data;
using CyveVik.Activities.Modules.Presentations;
using CyveVik.App.Model.Players;
using CyveVik.App.Screens.Game.Gameplay.Subviews.OtherUser;
using CyveVik.Activities.Modules.Presentations.Model.Data;
using CyveVik.Core.Constants;
using CyveVik.Core.Model.Activities;
using CyveVik.Core.Model.Shared;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Model.Users.Data;
using CyveVik.Core.Modules.PhotoRecording;
using CyveVik.Core.Services.Chat;
using CyveVik.Core.Services.Server;
using CyveVik.Core.Systems.Communication;
using CyveVik.Core.Systems.Communication.Model.Data;
using CyveVik.Libs.SerializationLib.Data;
using CyveVik.Libs.SerializationLib.Data.Stored.Activity;
using Photon.Pun;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;
using RenderHeads.Media.AVProVideo;
using TMPro;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace CyveVik.Tests
{
    // Presentations, Flipchart, Gathering and GreetingCards: activity 0 in the Game scene of a guest, with another user
    // (303, in the Square) beside it through its chat client.
    public class PresentationsTests : IDisposable
    {
        /// <summary>
        /// Slide lists, images and videos are fetched from under this folder.
        /// </summary>
        private const string Cdn = "https://static-content-cdn.example/Presentations/Welcome/";
        /// <summary>
        /// This is the object that the loaded-presentation condition activates. The visualizer is
        /// added under it, and the tests read the shown slide from there.
        /// </summary>
        private const string Visualizer = "GameApp/PresentationLoadedCondition/ConditionGameObjectsActivator/_gameObjectsToActivate[0]";

        /// <summary>
        /// Set by Start, which every test calls first.
        /// </summary>
        private Launching _play;
        private OtherUser _other;

        // The other user leaves, every activity goes back asleep, then the user leaves.
        public void Dispose()
        {
            // The exit is published as 303, and the test waits for the player list to drop 303
            // before anything else is torn down.
            _other.Publish(".hdn.v.nr0", new ExitGameData { SenderUserId = 303 });
            _other.Until(() => !PlayersModel.GetOtherObservedPlayers().Contains(303));
            Asleep();
            CommunicationSystem.DisconnectAll();
            _other?.Client.Disconnect();
            // Waits until Photon reports no connection, so the next test's Start can wait for a
            // fresh room.
            Frames.Until(() => !PhotonNetwork.IsConnected);
        }

        // The admin puts every activity asleep: on the server (for what the next client reads) and here (the activities'
        // static models cleared, as after a run).
        private static void Asleep()
        {
            // The new data's version is one above what GetOrInitServer(5) holds, and its list of
            // non-sleeping activities is empty, so handling it puts every activity asleep.
            var asleep = new ActivitiesData { Version = SharedModel.GetOrInitServer<ActivitiesData>(5).Version + 1 };
            var stored = false;
            // A failed store is rethrown from the error callback; the flag set on success is what
            // the wait below needs.
            ServerService.UpdateEventSharedData(SharedModel.EventId, asleep, () => stored = true, e => throw e);
            SharedModel.Handle(asleep);
            Frames.Until(() => stored);
        }

        // The guest in the Square, every activity asleep, the activity's scene objects put in, the other user observed.
        private void Start(params string[] sceneLines)
        {
            // The twelve-second wait lets the game scene load before the test waits for the Photon
            // room.
            _play = GameTests.ToGame().Play("wait 12");
            Frames.Until(() => PhotonNetwork.InRoom);
            Asleep();
            // CoreActivitiesModule is added under GameApp before the test's own scene lines.
            _play.Play(string.Join("\n", sceneLines.Prepend("add CoreActivitiesModule GameApp")));
            // The other client subscribes to the channels the tests use: activity 0's slides on
            // the first, the room's card statuses on the last.
            _other = new OtherUser(null, 1, ".hdn.sr.a0.0", ".hdn.sr.a0.2", ".hdn.ss.r0.0");
            // Bo pings from the Square (its data newer than what the game holds of 303) until the game observes Bo: a ping
            // before the game's subscription to the room's channel is lost.
            var ping = new UserPingData
            {
                SenderUserId = 303, Badge = new BadgeData { UserId = 303, Name = "Bo Lee", Version = UsersModel.GetBadge(303).Version + 1 },
                RoomArea = new RoomAreaData { UserId = 303, RoomId = 0, AreaIndex = 1, Version = UsersModel.GetRoomAreaData(303).Version + 1 }
            };
            // Counts Until's calls, so a ping goes out on call 0, 10, 20 and so on rather than on
            // every frame.
            var frames = 0;
            _other.Until(() =>
            {
                if (frames++ % 10 == 0) _other.Publish(".hdn.v.nr0", ping);
                // The loop ends as soon as the game lists 303 among the players it observes.
                return PlayersModel.GetOtherObservedPlayers().Contains(303);
            });
        }

        // The admin stores the settings of activity 0 (if it has some), then wakes it for a run of its own (apart from the other
        // tests' runs): this client takes the stored wake (as from a poll), then the settings from the server.
        private void Wake(BaseSettingsData settings = null)
        {
            if (settings != null)
            {
                // The settings are bound to activity 0 with data id 1 before they are stored,
                // whatever the caller set.
                settings.ActivityId = 0;
                settings.DataId = 1;
                ServerService.UpdateEventActivityData(SharedModel.EventId, settings, null, e => throw e);
            }
            // The version is raised over the server's current shared data so the wake counts as
            // newer than the sleep Start stored.
            var activities = new ActivitiesData { Version = SharedModel.GetOrInitServer<ActivitiesData>(5).Version + 1 };
            // The start time is the current UTC time in milliseconds: a tick is 100 ns, so 10000
            // ticks make one millisecond.
            activities.NonSleepingActivities.Add(new ActivityData { ActivityId = 0, StartServerTime = DateTime.UtcNow.Ticks / 10000 });
            ServerService.UpdateEventSharedData(SharedModel.EventId, activities, null, e => throw e);
            SharedModel.Handle(activities);
        }

        /// <summary>
        /// Returns the texture of the first RawImage under the path that has one, or null when the
        /// object is missing or no image has a texture yet.
        /// </summary>
        private static Texture SlideShown(string path) =>
            Launching.Find(path)?.GetComponentsInChildren<RawImage>().FirstOrDefault(i => i.texture != null)?.texture;

        /// <summary>
        /// Reads the text of the TMP_Text on the object at the path; the object must exist.
        /// </summary>
        private static string Text(string path) => Launching.Find(path).GetComponent<TMP_Text>().text;

        // The presentation's entity, and its visualizer shown once the presentation is loaded.
        private void StartPresentation() =>
            Start("add PresentationActivityEntity GameApp",
                "add PresentationLoadedCondition GameApp",
                "add ConditionGameObjectsActivator GameApp/PresentationLoadedCondition",
                "set GameApp/PresentationLoadedCondition/ConditionGameObjectsActivator _gameObjectsToActivate 1",
                $"set {Visualizer} active off",
                "add PresentationVisualizerItem " + Visualizer);

        [Fact]
        public void ThePresentersNextSlideReachesTheOthersWithItsImage()
        {
            StartPresentation();
            Wake(new PresentationSettingsData { SlidesUrl = Cdn + "slides.txt" });
            // The first slide's image is 16 pixels wide and the second's is 32, which is how the
            // waits tell the two slides apart.
            _other.Until(() => SlideShown(Visualizer)?.width == 16);

            // Slide index 1 is sent as the presenter's next slide; the ActivityStartId ties it to
            // this run of activity 0 so that it is not taken as a leftover from an earlier run.
            var slide = new UniversalServerActivityData { ActivityId = 0, Version = 5 };
            slide.Data.ActivityStartId = ActivitiesUtil.GetActivityStartId(0);
            slide.Data.IntArray = new[] { 1 };
            slide.Data.StringArray = new[] { string.Empty };
            _other.Publish(".hdn.sr.a0.0", slide);
            _other.Until(() => SlideShown(Visualizer)?.width == 32);

            // The same slide is sent again with a text and a version one higher, so it counts as
            // an update.
            slide.Data.StringArray = new[] { "What comes next?" };
            slide.Version++;
            _other.Publish(".hdn.sr.a0.0", slide);
            // The wait ends when the slide's text is shown and its photo loader is hidden.
            _other.Until(() => Text(Visualizer + "/PresentationVisualizerItem/_slideItem/_textOnSlide") == "What comes next?"
                && !Launching.IsShown(Visualizer + "/PresentationVisualizerItem/_slideItem/_loadingHelper/_gameObjectPhoto"));
        }

        [Fact]
        public void AVideoSlideAfterAVideoSlidePlaysItsOwnVideo()
        {
            StartPresentation();
            // The slide list is a temp file holding two video urls, one per line, read through a
            // file uri.
            var slides = Path.GetTempFileName();
            File.WriteAllText(slides, Cdn + "3.mp4\n" + Cdn + "4.mp4");
            Wake(new PresentationSettingsData { SlidesUrl = new Uri(slides).AbsoluteUri });
            // Reads the path of the MediaPlayer under the slide item, or null until both exist.
            Func<string> video = () => Launching.Find(Visualizer + "/PresentationVisualizerItem/_slideItem")?.GetComponentInChildren<MediaPlayer>()?.MediaPath.Path;
            _other.Until(() => video() == Cdn + "3.mp4");

            // The version is one above the slide data the game holds, so it is taken as newer.
            var slide = new UniversalServerActivityData { ActivityId = 0, Version = ActivitiesModel.GetOrInitServer<UniversalServerActivityData>(0).Version + 1 };
            slide.Data.ActivityStartId = ActivitiesUtil.GetActivityStartId(0);
            slide.Data.IntArray = new[] { 1 };
            slide.Data.StringArray = new[] { string.Empty };
            _other.Publish(".hdn.sr.a0.0", slide);
            _other.Until(() => video() == Cdn + "4.mp4");
            // The temp slide list is removed once the second video is confirmed.
            File.Delete(slides);
        }

        [Fact]
        public void ThePresenterPagesForTheOthersAndSeesWhoWantsToAsk()
        {
            const string top = "GameApp/GameplayScreen/PresentationsHudSubview/_presentationsTopSubview";
            Start("add PresentationActivityEntity GameApp",
                $"set GameApp/PresentationActivityEntity _playerRoleForControl {PlayerRoleIds.Speaker}",
                "add PresentationsHudSubview GameApp/GameplayScreen",
                "add PresentationButtonItem GameApp/GameplayScreen/PresentationsHudSubview");
            // The user gets the speaker role, which matches the control role set on the entity
            // above, so it may page.
            UsersModel.CurrentPlayerRole.Mask = BitMaskUtil.Add(0, PlayerRoleIds.Speaker);
            Wake(new PresentationSettingsData { SlidesUrl = Cdn + "slides.txt" });
            // The presenter takes control once the game holds the slide that the activity's channel kept of an earlier run (as
            // the other got it): the presenter's pages are newer than that one.
            _other.Until(() => PresentationsModule.HasCanControlPresentation() && ActivitiesModel.GetOrInitServer<UniversalServerActivityData>(0).Version
                >= _other.Received.OfType<UniversalServerActivityData>().Select(d => d.Version).DefaultIfEmpty().Max());

            // The HUD button opens the top subview, and Next moves from slide 1 to 2 of 3.
            _play.Play($"click GameApp/GameplayScreen/PresentationsHudSubview/PresentationButtonItem/_button\nclick {top}/_buttonNext");
            // The other user must see slide index 1 for this run, and the presenter's counter must
            // read 2 / 3.
            _other.Until(() => _other.Received.OfType<UniversalServerActivityData>().Any(d => d.Data.ActivityStartId == ActivitiesUtil.GetActivityStartId(0) && d.Data.IntArray[0] == 1)
                && Text(top + "/_textSlideIndex") == "2 / 3");

            // 303 raises the wants-ask role with a newer version, and the presenter's top subview
            // lists it as an ask item with the user's name.
            _other.Publish(".hdn.v.nr0", new PlayerRoleData
            {
                UserId = 303, Mask = BitMaskUtil.Add(0, PlayerRoleIds.WantsAsk), Version = UsersModel.GetPlayerRole(303).Version + 1
            });
            _other.Until(() => Launching.IsShown(top + "/_itemsContainer/_askItemPrefab(Clone)"));
            Assert.Equal("Bo Lee", Text(top + "/_itemsContainer/_askItemPrefab(Clone)/_textName"));
        }

        /// <summary>
        /// The flipchart's editing popup, whose left and right zones hold the cards.
        /// </summary>
        private const string Popup = "GameApp/FlipchartEditingHudSubview/_popupSubview";

        // The flipchart's entity, its HUD subview, and its editing shown while it runs; the admin's cards, both on the left.
        private void StartFlipchart(int leaderRoleId)
        {
            // The editing activator sits under the state condition's activated object, so the
            // editing appears only while the flipchart runs.
            const string shown = "GameApp/FlipchartActivityEntity/ActivityStateCondition/ConditionGameObjectsActivator/_gameObjectsToActivate[0]";
            Start("add FlipchartEditingHudSubview GameApp",
                "add FlipchartActivityEntity GameApp",
                "add ActivityStateCondition GameApp/FlipchartActivityEntity",
                "add ConditionGameObjectsActivator GameApp/FlipchartActivityEntity/ActivityStateCondition",
                "set GameApp/FlipchartActivityEntity/ActivityStateCondition/ConditionGameObjectsActivator _gameObjectsToActivate 1",
                $"set {shown} active off",
                "add FlipchartEditingActivator " + shown);
            // Both cards start on the left, and the wait below checks that two children sit in the
            // left zone.
            Wake(new FlipchartCustomViewSettingsData
            {
                LeaderRoleId = leaderRoleId, NeedToCountResults = true, CustomQuestionLocalizationKey = "Which first?",
                CardsLocalizationIds = new List<string> { "Coffee", "Tea" },
                CardsColorsParsed = new List<Color> { Color.white, Color.white },
                InitialPositions = new List<FlipchartCard.Position> { FlipchartCard.Position.Left, FlipchartCard.Position.Left }
            });
            _other.Until(() => Launching.IsShown(Popup) && Launching.Find(Popup + "/_transformLeftZone").transform.childCount == 2);
        }

        // The room's card statuses that the other user received for this run (a channel gives its last one on subscribing).
        private IEnumerable<FlipchartRealtimeCardsStatusData> StatusesOfThisRun() => _other.Received.OfType<FlipchartRealtimeCardsStatusData>()
            .Where(s => s.ActivityStartId == FlipchartActivityEntity.GetActivityStartId(0));

        [Fact]
        public void AFlipchartCardMovedByOneIsInTheResultsAndTheOthersMoveIsShown()
        {
            StartFlipchart(0);
            // The question text comes from the settings' custom question.
            Assert.Equal("Which first?", Text(Popup + "/_textQuestion"));

            // Clicking a card moves it; the results then read first card moved, second not.
            _play.Play($"click {Popup}/_transformLeftZone/_cardPrefab(Clone)");
            FlipchartResultsData results = null;
            _other.Until(() =>
            {
                FlipchartResultsModel.GetResults(0, r => results = r);
                return results?.CardsResults.SequenceEqual(new[] { true, false }) == true && StatusesOfThisRun().Any();
            });
            // CardZonePosition holds one zone per card: 1 for the right zone and 0 for the left,
            // as publishing both as 1 below moves both cards right.
            var status = StatusesOfThisRun().Last();
            Assert.Equal(new[] { 1, 0 }, status.CardZonePosition);

            // Published as 303 with a higher version, this status moves both cards into the right
            // zone here.
            status.CardZonePosition = new[] { 1, 1 };
            status.Version++;
            _other.Publish(".hdn.ss.r0.0", status);
            _other.Until(() => Launching.Find(Popup + "/_transformRightZone").transform.childCount == 2);
        }

        [Fact]
        public void OnlyTheTeamsLeaderMovesTheCards()
        {
            // The leader role is the speaker's, which the user does not hold yet.
            StartFlipchart(PlayerRoleIds.Speaker);

            // Without the leader role, the click leaves both cards on the left and sends no
            // status.
            _play.Play($"click {Popup}/_transformLeftZone/_cardPrefab(Clone)\nwait 1");
            Assert.Equal(2, Launching.Find(Popup + "/_transformLeftZone").transform.childCount);
            Assert.Empty(StatusesOfThisRun());

            // Once the user holds the speaker role, the same click moves the first card and a
            // status with it reaches the other user.
            UsersModel.CurrentPlayerRole.Mask = BitMaskUtil.Add(0, PlayerRoleIds.Speaker);
            _play.Play($"click {Popup}/_transformLeftZone/_cardPrefab(Clone)");
            _other.Until(() => StatusesOfThisRun().Any(s => s.CardZonePosition.SequenceEqual(new[] { 1, 0 })));
        }

        [Fact]
        public void AGatheringsItemsAtItsLocationCountOnceEachForTheUserWhoGathersThem()
        {
            const string entity = "GameApp/GatheringActivityEntity";
            // The spawn group's prefab slot; a GatheringEntity is added under it, and that entity
            // is then set as the prefab itself.
            const string prefab = entity + "/_spawnGroups[0]._prefabs[0]";
            Start("add GatheringActivityEntity GameApp",
                $"set {entity} _maxTotalNumToReSpawn -1",
                $"set {entity} _spawnGroups 1",
                $"set {entity} _spawnGroups[0]._numToSpawn 3",
                $"set {entity} _spawnGroups[0]._prefabs 1",
                $"add GatheringEntity {prefab}",
                $"set {prefab}/GatheringEntity _maxRadius 20",
                $"set {prefab}/GatheringEntity/_gameObjectDestroyerByTrigger active off",
                $"set {entity} _spawnGroups[0]._prefabs[0] {prefab}/GatheringEntity");
            Wake(new GatheringSettingsData());
            // Three items spawn, each within 3 units of x 0 and z -10.
            _other.Until(() => Engine.Roots.Count(r => r.name == "GatheringEntity(Clone)") == 3);
            Assert.All(Engine.Roots.Where(r => r.name == "GatheringEntity(Clone)").Select(r => r.transform.position),
                p => Assert.True(Mathf.Abs(p.x) <= 3 && Mathf.Abs(p.z + 10) <= 3));

            // The scoreboard for this run must give the current user 3 * 17, the three items at 17
            // points each.
            _other.Until(() => _other.Received.OfType<ScoreboardData>().Any(d => d.ActivityStartId == ActivitiesUtil.GetActivityStartId(0)
                && d.Rows.Any(r => r.OwnerId == UsersModel.CurrentUserId && r.TotalScore == 3 * 17)));
            _play.Play("wait 5");
            // The visual score counts items rather than points, so it reads 3.
            Assert.Equal(3, ScoreboardModel.GetOwnVisualScore(0));
        }

        [Fact]
        public void AGreetingCardSentToAnotherUserReachesItButNotTheSender()
        {
            const string top = "GameApp/GameplayScreen/GreetingCardsHudSubview/_greetingCardsTopSubview";
            Start(GreetingCardsScene);
            Wake();
            // Waits until the model has a current provider before the card's button is used.
            _other.Until(() => GreetingCardsModel.CurrentProvider != null);
            // The other user's top subview is shown for 303, so the greeting cards' button on it
            // can be clicked.
            Launching.Find("GameApp/GameplayScreen/OtherUserHudSubview/_otherUserTopSubview").GetComponent<OtherUserTopSubview>().Show(303);

            var ownCopies = 0;
            Action<GreetingCardData> ownCopy = c => ownCopies++;
            // Counts greeting cards that the chat service raises on this client; the wait below
            // needs exactly one, and the handler is removed right after.
            ChatService.DataEvents.AddHandler(ownCopy);
            _play.Play($@"click {CardsButton}/GreetingCardsButtonItem/_button
                type {top}/_inputFieldFirst Happy holidays
                click {top}/_buttonSend");
            _other.Until(() => _other.Received.OfType<GreetingCardData>().Any() && ownCopies == 1);
            ChatService.DataEvents.RemoveHandler(ownCopy);

            var card = _other.Received.OfType<GreetingCardData>().Single();
            // The card carries the typed text and the guest's name.
            Assert.Equal(("Happy holidays", "Guest Smith"), (card.FirstText, card.SecondText));
            Assert.Equal(UsersModel.CurrentUserId, card.SenderUserId);
            // Sending closes the other user's subview, shows the sent message and leaves no
            // confirm open.
            Assert.False(Launching.IsShown("GameApp/GameplayScreen/OtherUserHudSubview/_otherUserTopSubview"));
            Assert.Contains("Your greeting card was sent.", _play.Show("BasicPopups/_messagePopupSubview"));
            Assert.False(Launching.IsShown("BasicPopups/_confirmPopupSubview"));
        }

        [Fact]
        public void AGreetingCardReceivedIsSavedAsAPictureWhenAccepted()
        {
            Start(GreetingCardsScene);
            Wake();
            _other.Until(() => GreetingCardsModel.CurrentProvider != null);

            var card = new GreetingCardData { SenderUserId = 303, SenderName = "Bo Lee", CardIndex = 1, FirstText = "Hi", SecondText = "Bo" };
            // The card is sent as a private message to the current user's id, serialized the way
            // the other data is.
            _other.Client.SendPrivateMessage(UsersModel.CurrentUserIdAsString, SerializedData.Serialize(card));
            _other.Until(() => Launching.IsShown("BasicPopups/_confirmPopupSubview"));
            Assert.Contains("Bo Lee sent you a greeting card. Save it?", _play.Show("BasicPopups/_confirmPopupSubview"));
            // Keeps the last saved path from before Yes, so a change afterwards shows that a new
            // picture was written.
            var saved = PhotoRecordingModule.LastSavedPath;
            _play.Play("click BasicPopups/_confirmPopupSubview/_buttonYes\nwait 0.5");

            Assert.NotEqual(saved, PhotoRecordingModule.LastSavedPath);
            Assert.Equal(Paths.CyveVikGreetingCardsPath, Path.GetDirectoryName(PhotoRecordingModule.LastSavedPath));
            Assert.True(File.Exists(PhotoRecordingModule.LastSavedPath));
            // The saved picture is deleted so that it does not remain after the test.
            File.Delete(PhotoRecordingModule.LastSavedPath);
            Assert.Contains("The greeting card was saved.", _play.Show("BasicPopups/_messagePopupSubview"));
        }

        // The greeting cards' entity with two cards (UI objects), its HUD subview, and the cards' button on the other user's
        // card while the activity runs.
        private static readonly string[] GreetingCardsScene =
        {
            "add GreetingCardsActivityEntity GameApp",
            "set GameApp/GreetingCardsActivityEntity _greetingCardItemPrefabs 2",
            "add RectTransform GameApp/GreetingCardsActivityEntity/_greetingCardItemPrefabs[0]",
            "add RectTransform GameApp/GreetingCardsActivityEntity/_greetingCardItemPrefabs[1]",
            "add GreetingCardsHudSubview GameApp/GameplayScreen",
            "add RectTransform GameApp/GameplayScreen/GreetingCardsHudSubview/_greetingCardsTopSubview/_transformCardContainer",
            $"add GreetingCardsActivityStateCondition {Card}",
            $"add ConditionGameObjectsActivator {Card}/GreetingCardsActivityStateCondition",
            $"set {Card}/GreetingCardsActivityStateCondition/ConditionGameObjectsActivator _gameObjectsToActivate 1",
            $"add GreetingCardsButtonItem {CardsButton}"
        };

        /// <summary>
        /// These are constants, fixed at compile time, so the scene array above can use them even
        /// though they are declared after it.
        /// </summary>
        private const string Card = "GameApp/GameplayScreen/OtherUserHudSubview/_otherUserTopSubview";
        /// <summary>
        /// The object that the condition's activator shows on the other user's card while greeting
        /// cards run; the cards' button is added to it.
        /// </summary>
        private const string CardsButton = Card + "/GreetingCardsActivityStateCondition/ConditionGameObjectsActivator/_gameObjectsToActivate[0]";
    }
}
