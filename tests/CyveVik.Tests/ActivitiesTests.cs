/*
 * Runs the Game app through Launching scripts and checks activity behaviour: a Timer woken on the
 * server reaching Running on this client, the admin screen's Timer counting down and then
 * sleeping, a teleport trigger moving the character, and a Snowballs scoreboard placing the own
 * score and emptying for a new run. ActivitiesStatesModel, SharedModel and ActivitiesModel are
 * static and carry over between tests, so ToGame puts every activity asleep and clears their data
 * before it builds the scene. Dispose waits until Photon is disconnected, so each test starts
 * unconnected. WaitInPace turns Engine.KeepPace on for a single wait, so countdowns that follow
 * server time move with the real clock.
 */
using System.Collections.Generic;
using System.Linq;
using CyveVik.Activities.Model;
using CyveVik.Activities.Model.Data.Activities;
using CyveVik.Activities.Model.Data.Scoreboard;
using CyveVik.Activities.Model.Enumerations;
using CyveVik.Activities.Model.Utils;
using CyveVik.Activities.Modules.Snowballs.Model.Data;
using CyveVik.Activities.Modules.Timer.Model.Data;
using CyveVik.App.Modules.Character;
using CyveVik.Core.Model.Activities;
using CyveVik.Core.Model.Shared;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Services.Server;
using CyveVik.Core.Systems.Communication;
using Photon.Pun;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace CyveVik.Tests
{
    public class ActivitiesTests : System.IDisposable
    {
        /// <summary>
        /// Shown is the first object that the condition's activator turns on, and it holds the
        /// Timer's visualizer.
        /// </summary>
        private const string Condition = "GameApp/GameplayScreen/TimerActivityStateCondition";
        private const string Shown = Condition + "/ConditionGameObjectsActivator/_gameObjectsToActivate[0]";
        private const string Admin = "GameApp/AdminScreen/_activitiesAdminSubview/";
        /// <summary>
        /// The admin item and the settings item are prefab clones, hence the (Clone) names. Both
        /// paths end in a slash so control names can be appended, and TrimEnd removes it where the
        /// object itself is meant.
        /// </summary>
        private const string Item = Admin + "_transformItemsContainer/_itemPrefab(Clone)/";
        private const string Settings = Admin + "_transformSettingsContainer/TimerSettingsItem(Clone)/";

        // The Game scene holding the Timer as the README puts it in: its entity (activity 0) with its settings item, its
        // visualizer shown while it runs; the user signed in (or a guest) and playing, every activity asleep.
        private static Launching ToGame(bool asAdmin = false)
        {
            var play = new Launching();
            // Every activity is put asleep before the shared and activity data are cleared, so
            // nothing an earlier test left running reaches the new scene.
            ActivitiesStatesModel.HandleActivitiesStates(new ActivitiesData());
            SharedModel.ResetData();
            ActivitiesModel.ResetData();
            // Each line either adds a component under a path or sets a field. "_items 1" sizes the
            // array to one element before its first entry is named, and _prefabSettings is pointed
            // at the settings item added under the entity.
            play.Welcome(asAdmin).Go($@"add ActivityEnumContainer GameApp
                set GameApp/ActivityEnumContainer _items 1
                set GameApp/ActivityEnumContainer _items[0]._name Timer
                add CoreActivitiesModule GameApp
                add TimerModule GameApp
                add TimerActivityEntity GameApp
                set GameApp/TimerActivityEntity _activityId 0
                add TimerSettingsItem GameApp/TimerActivityEntity/_prefabSettings
                set GameApp/TimerActivityEntity _prefabSettings GameApp/TimerActivityEntity/_prefabSettings/TimerSettingsItem
                add TimerActivityStateCondition GameApp/GameplayScreen
                add TimerActivityIdProvider {Condition}
                add ConditionGameObjectsActivator {Condition}
                set {Condition}/ConditionGameObjectsActivator _gameObjectsToActivate 1
                add TimerVisualizerItem {Shown}
                set {Shown}/TimerVisualizerItem _activityIdProvider {Condition}/TimerActivityIdProvider");
            // Go must have reached the gameplay screen, or none of the paths the tests use would
            // exist.
            Assert.True(Launching.IsShown("GameApp/GameplayScreen"));
            return play;
        }

        // The Game app leaves the servers before the next test.
        public void Dispose()
        {
            CommunicationSystem.DisconnectAll();
            // Frames run until Photon reports no connection, so the next test never begins while
            // still connected.
            Frames.Until(() => !PhotonNetwork.IsConnected);
        }

        // The game's own frames keep pace with the clock for a while (the server's time is the clock's).
        private static void WaitInPace(Launching play, float seconds)
        {
            Engine.KeepPace = true;
            try
            {
                // InvariantCulture keeps a decimal point in the script: 0.5 becomes "wait 0.5",
                // not "wait 0,5" under a comma culture.
                play.Play("wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            finally
            {
                // Pacing is turned off in finally, so a wait that throws does not leave later
                // tests running at clock pace.
                Engine.KeepPace = false;
            }
        }

        [Fact]
        public void TheAdminsWakeRunsTheTimerOnAnotherClientWakingThenPreparingThenRunning()
        {
            var states = new List<ActivityState>();
            // Only the new state is kept, so the list reads as the sequence of transitions.
            System.Action<int, ActivityState, ActivityState> record = (id, oldState, newState) => states.Add(newState);
            ActivitiesStatesModel.OnActivityStateChanged += record;
            var play = ToGame();
            // Changes raised while the scene was built are dropped, leaving only those that the
            // stored wake causes.
            states.Clear();

            // What the admin's client stores on the server: the Timer's settings, then its wake.
            var settings = new TimerSettingsData { ActivityId = 0, DataId = 1, Version = 1, ActiveDurationInSeconds = 30 };
            ServerService.UpdateEventActivityData(SharedModel.EventId, settings, null, null);
            var activities = new ActivitiesData { Version = 2 };
            // StartServerTime is the current server time, so the 30-second run begins with nearly
            // all of it left.
            activities.NonSleepingActivities.Add(new ActivityData { ActivityId = 0, StartServerTime = ServerService.GetServerTime() });
            ServerService.UpdateEventSharedData(SharedModel.EventId, activities, null, null);
            play.Play("wait 1");
            // One second later nothing has changed, because the client has not polled yet.
            Assert.Empty(states);
            Assert.False(Launching.IsShown(Shown));

            // CoreActivitiesModule polls the stored data 20 seconds after the Game scene is built, then every 20.
            play.Play("wait 5");
            WaitInPace(play, 0.5f);
            // After the poll the three transitions all arrive, in this order.
            Assert.Equal(new[] { ActivityState.Waking, ActivityState.PreparingToRun, ActivityState.Running }, states);
            // 29 is also accepted because part of a second may pass between the run's start and
            // this read.
            Assert.Matches("_textTime  \"00:(30|29)\"", play.Show(Shown));
            ActivitiesStatesModel.OnActivityStateChanged -= record;
        }

        [Fact]
        public void TheAdminsTimerCountsDownFromItsDurationToTheEndAndSleepingHidesIt()
        {
            // Once the admin subview is shown, activity 0 is listed as an item named Timer, and
            // its wake button is hidden at first.
            var play = ToGame(asAdmin: true).Play($"set {Admin.TrimEnd('/')} active on");
            Assert.Contains("_textName  \"Timer\"", play.Show(Item.TrimEnd('/')));
            Assert.False(Launching.IsShown(Item + "_buttonWakeUp"));

            // A 2-second duration is sent before the wake, so the countdown that follows starts at
            // 00:02.
            play.Play($@"click {Item}_buttonSettings
                wait 1
                type {Settings}_inputFieldActiveDurationInSeconds 2
                click {Settings}_buttonSend
                wait 1
                click {Settings}_buttonClose
                click {Item}_buttonWakeUp");
            WaitInPace(play, 0.5f);
            Assert.Contains("_textTime  \"00:02\"", play.Show(Shown));
            WaitInPace(play, 2.5f);
            // After 3 seconds in all, the 2-second run is over and the text stays at 00:00 instead
            // of going negative.
            Assert.Contains("_textTime  \"00:00\"", play.Show(Shown));

            play.Play($"click {Item}_buttonSleep");
            WaitInPace(play, 0.5f);
            // Sleeping hides the visualizer again, and the state model reads Sleeping.
            Assert.False(Launching.IsShown(Shown));
            Assert.Equal(ActivityState.Sleeping, ActivitiesStatesModel.GetActivityState(0));
        }

        [Fact]
        public void ATeleportsTriggerGazedAndClickedMovesMyCharacterToItsLocation()
        {
            // The teleport sits 2 units up, with a 10 by 4 by 1 box on layer 10 as its gaze
            // target. The pointer at (960, 900) rests on it for half a second before the click.
            var play = ToGame().Play(@"add TeleportEntity
                set TeleportEntity position 0 2 0
                add TargetGazeTrigger TeleportEntity
                set TeleportEntity _gazeTrigger TeleportEntity/TargetGazeTrigger
                add BoxCollider TeleportEntity/TargetGazeTrigger
                set TeleportEntity/TargetGazeTrigger/BoxCollider size 10 4 1
                set TeleportEntity/TargetGazeTrigger/BoxCollider layer 10
                pointer 960 900
                wait 0.5
                key Mouse0
                wait 0.5");

            Vector3 hall = Launching.Find("World/LocationHall").transform.position;
            // The character only has to land within 4.5 units of the hall's position.
            Assert.True((CharacterModule.GetMyLocalCharacter().transform.position - hall).magnitude < 4.5f);
        }
        // The client in an event, every activity asleep.
        private static Launching Start()
        {
            // Unlike ToGame, this enters through the events screen's first item and clears no
            // shared or activity data. The activities are put asleep only after the 10-second
            // wait.
            var play = new Launching().Welcome().Play(@"click LaunchingApp/EventsScreen/_transformItemsContainer/_eventItemPrefab(Clone)/_buttonGo
                wait 10");
            ActivitiesStatesModel.HandleActivitiesStates(new ActivitiesData());
            return play;
        }

        // The activities' stored data as the server gives it to every client (CoreActivitiesModule's handler).
        private static void Store(params ActivityData[] nonSleeping)
        {
            // The Version is one above the held copy of shared data 5, so each call stores a newer
            // list than the one before.
            var data = new ActivitiesData { Version = SharedModel.GetOrInitServer<ActivitiesData>(5).Version + 1 };
            data.NonSleepingActivities.AddRange(nonSleeping);
            SharedModel.Handle(data);
        }

        /// <summary>
        /// Worked example: Row with name length 3 and visual score 10 gives owner id 3000 and a
        /// stored score of 170. The factor 17 matches the 7 * 17 total checked below.
        /// </summary>
        private static ScoreboardRowData Row(string name, float visualScore) =>
            new ScoreboardRowData { OwnerId = name.Length * 1000, OwnerName = name, Scores = new[] { visualScore * 17 } };

        [Fact]
        public void TheOwnScoreTakesItsPlaceInTheRunsScoreboardAndANewRunStartsItEmpty()
        {
            // _numRows 3 limits the scoreboard to three rows.
            Start().Play("add CoreActivitiesModule\nadd SnowballsActivityEntity\nset SnowballsActivityEntity _numRows 3");
            Store(new ActivityData { ActivityId = 0, StartServerTime = 1000.7 });
            // The scoreboard read as the run starts, held of no run or another, drops an own score left of an earlier run.
            ScoreboardModel.GetScoreboard(0);
            ActivitiesModel.Handle(new SnowballsSettingsData { ActivityId = 0, DataId = 1, Version = 1 });
            // StartServerTime 1000.7 gives start id 32767 * 1000 = 32767000, so the fraction is
            // dropped.
            Assert.Equal(32767L * 1000, ActivitiesUtil.GetActivityStartId(0));

            // The server's board for that same start id, with stored scores of 170, 85 and 17.
            var scoreboard = new ScoreboardData { ActivityId = 0, DataId = 2, Version = 1, ActivityStartId = 32767L * 1000 };
            scoreboard.Rows.AddRange(new[] { Row("Ann", 10), Row("Bob", 5), Row("Cy", 1) });
            ActivitiesModel.Handle(scoreboard);
            ScoreboardModel.SetVisualScore(0, 7);

            var rows = ScoreboardModel.GetScoreboard(0).Rows;
            // The own score of 7 * 17 = 119 falls between 170 and 85, and the row of 17 drops off
            // the three rows.
            Assert.Equal(new[] { "Ann", UsersModel.CurrentBadge.Name, "Bob" }, rows.Select(r => r.OwnerName));
            Assert.Equal(7 * 17, rows[1].TotalScore);
            Assert.Equal(7, ScoreboardModel.GetOwnVisualScore(0));

            // An empty list puts activity 0 to sleep. The next wake, at 2000, is a new run with
            // start id 32767 * 2000 = 65534000.
            Store();
            Store(new ActivityData { ActivityId = 0, StartServerTime = 2000 });
            Assert.Equal(32767L * 2000, ActivitiesUtil.GetActivityStartId(0));
            // The board read for the new run holds neither the old run's rows nor the own score.
            Assert.Empty(ScoreboardModel.GetScoreboard(0).Rows);
        }
    }
}
