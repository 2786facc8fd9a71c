using System;
using System.Linq;
using CyveVik.Activities.Model;
using CyveVik.Activities.Model.Data;
using CyveVik.Activities.Model.Data.Activities;
using CyveVik.Activities.Model.Enumerations;
using CyveVik.Activities.Modules.Questions.Model.Data;
using CyveVik.Activities.Modules.Skirmish.Model.Data;
using CyveVik.Activities.Modules.Snowballs.Model.Data;
using CyveVik.App.Modules.Character;
using CyveVik.Core.Constants;
using CyveVik.Core.Model.Activities;
using CyveVik.Core.Model.Cameras;
using CyveVik.Core.Model.Shared;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Services.Chat.Constants;
using CyveVik.Core.Services.Server;
using CyveVik.Core.Systems.Communication;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using static CyveVik.Tests.Frames;

namespace CyveVik.Tests
{
    // The activities' games played in the Game scene: snowballs, paintball and the contest.
    public class ActivityGamesTests : IDisposable
    {
        private LoadBalancingClient _other;
        private OtherUser _chat;

        public void Dispose()
        {
            // The activities sleep, the other user leaves, then the Game app leaves the servers.
            ActivitiesStatesModel.HandleActivitiesStates(new ActivitiesData());
            _chat?.Client.Disconnect();
            if (_other != null)
            {
                _other.Disconnect();
                // Waits until the other player's character has left my scene, so the next test
                // starts without it.
                Until(() => !CharacterModule.GetOtherLocalCharacters().Any());
            }
            CommunicationSystem.DisconnectAll();
            Engine.Frame();
        }

        // A guest in the Game scene with its activities (ids 0 to 3) and the scene's activity lines; another player in
        // the room when asked; what the server stored before the user came, if given.
        private Launching ToGame(string scene, bool withOther = false, Action stored = null)
        {
            // Every activity asleep (the last test's world finishing its runs) and its data gone (a late answer of the last
            // test's too), as in a new event; the scene's lines kept until the Game scene is built.
            ActivitiesStatesModel.HandleActivitiesStates(new ActivitiesData());
            var play = new Launching();
            SharedModel.ResetData();
            // The stored action runs before Go, so the server holds its data when the user
            // arrives.
            stored?.Invoke();
            play.Welcome().Go(@"add ActivityEnumContainer GameApp
                set GameApp/ActivityEnumContainer _items 1
                set GameApp/ActivityEnumContainer _items[0]._name Games
                set GameApp/ActivityEnumContainer _items[0]._count 4
                add CoreActivitiesModule GameApp
                " + scene);
            ActivitiesModel.ResetData();
            if (withOther) _other = CharactersTests.OtherInMyRoom();
            return play;
        }

        // The activity woken by the admin with its settings, as the admin's client stores them on the server (the
        // activities' states, shared data 5): the activities' next poll runs it.
        private static void Run<T>(int id, T settings) where T : BaseSettingsData, new()
        {
            // The version is one above what my client holds, so the next poll takes these states
            // as newer.
            Store(SharedModel.EventId, id, settings, SharedModel.GetOrInitServer<ActivitiesData>(5).Version + 1);
            // Runs frames until the activity is running.
            Until(() => ActivitiesStatesModel.GetActivityState(id) == ActivityState.Running);
        }

        private static void Store<T>(int eventId, int id, T settings, int version) where T : BaseSettingsData, new()
        {
            // Settings are always stored as data 1, version 1, whatever the caller passed.
            settings.ActivityId = id;
            settings.DataId = 1;
            settings.Version = 1;
            // The settings go up before the states that wake the activity, so they are stored by
            // the time it runs.
            ServerService.UpdateEventActivityData(eventId, settings, null, null);
            var activities = new ActivitiesData {Version = version};
            // The new states hold only this activity, started now in the servers' time.
            activities.NonSleepingActivities.Add(new ActivityData {ActivityId = id, StartServerTime = ServerService.GetServerTime()});
            ServerService.UpdateEventSharedData(eventId, activities, null, null);
        }

        // The other player's character where my character looks, that far ahead.
        private static void PutOtherAhead(float distance)
        {
            var mine = CharacterModule.GetMyLocalCharacter().transform;
            // 303 is the id of the other player's character in these tests.
            CharacterModule.GetOtherLocalCharacter(303).transform.position = mine.position + distance * mine.forward;
        }

        [Fact]
        public void AUserWhoJoinsWhileAnActivityRunsHasItRunningAtOnce()
        {
            ToGame("add SnowballsActivityEntity GameApp\nset GameApp/SnowballsActivityEntity _activityId 3",
                stored: () => Store(1001, 3, new SnowballsSettingsData(), 10)); // newer than a late answer of the last test

            // The activity runs at once with no Run call, because the poll at arrival finds
            // version 10.
            Assert.Equal(ActivityState.Running, ActivitiesStatesModel.GetActivityState(3));
        }

        [Fact]
        public void ASnowballThatHitsAnotherPlayerScoresForTheThrower()
        {
            var play = ToGame(@"add SnowballsActivityEntity GameApp
                set GameApp/SnowballsActivityEntity _activityId 3
                add SnowballLauncher GameApp/GameplayScreen", withOther: true);
            Run(3, new SnowballsSettingsData());
            PutOtherAhead(7f);

            // The launcher is held for 2 seconds before release, then 2 more seconds give the
            // snowball time to fly.
            play.Play("press GameApp/GameplayScreen/SnowballLauncher\nwait 2\nrelease GameApp/GameplayScreen/SnowballLauncher\nwait 2");

            Assert.Equal(1, ScoreboardModel.GetOwnVisualScore(3));
            var row = ScoreboardModel.GetScoreboard(3).Rows.Single();
            // My row is the only one: the thrower scores and the struck player doesn't.
            Assert.Equal((UsersModel.CurrentUserId, 17f), (row.OwnerId, row.TotalScore));
        }

        [Fact]
        public void APaintballStrikeCountsForTheShooterAndPaintsTheStruckPlayer()
        {
            const string Provider = "GameApp/PaintballActivityIdProvider";
            var play = ToGame($@"add PaintballActivityEntity GameApp
                set GameApp/PaintballActivityEntity _activityId 1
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
            Run(1, new PaintballSettingsData());

            // The rifle, once made, strikes where I look, at the other player.
            var sight = CamerasModel.MainCameraTransform;
            // This is where the sight's ray meets height 1: t = (y - 1) / -forward.y. A sight at y
            // 2.5 with forward.y -0.3 gives 5 along the ray. The camera must look down; a
            // forward.y of 0 or more gives no point ahead.
            Vector3 aim = sight.position + (sight.position.y - 1f) / -sight.forward.y * sight.forward;
            // The other player's feet go on the ground under the aim point, so the aim point is 1
            // above them.
            CharacterModule.GetOtherLocalCharacter(303).transform.position = new Vector3(aim.x, 0f, aim.z);
            // The wait of 2.5 seconds lets the rifle be made before the apply button fires it.
            play.Play("wait 2.5\nclick GameApp/GameplayScreen/InventoryItem/_buttonApply");
            // The bullet flies in the servers' time.
            Until(() => ScoreboardModel.GetOwnVisualScore(1) == 1);

            // The other player's strike on me: my count of strikes taken rises, and my character takes that level's paint.
            _chat = new OtherUser(null, 1);
            // The strike is sent on activity 1's volatile channel as coming from player 303,
            // striking me at 1 up.
            _chat.Publish(ChannelNames.VolatileActivityPrefix + 1, new BulletOtherPlayerVolatileData
            {
                ActivityId = 1, SenderUserId = 303, OtherId = UsersModel.CurrentUserId, PositionRelativeToPlayer = Vector3.up
            });
            // Paint level 1, for the first strike taken.
            Until(() => body.sharedMaterials[0].GetTexture(ShadersProperties.IdDetailMask).name == "PaintingMask1");
            Assert.Equal(1, UsersModel.CurrentUniversalSession.Data.Int);
        }

        // The contest as its scene holds it: scored and timed (the time counts against the score), two questions, a
        // right answer worth 2 and one worth 1, their page's prefabs, and the HUD with the activator shown while it runs.
        private const string Contest = @"add ContestActivityEntity GameApp
            set GameApp/ContestActivityEntity _activityId 2
            set GameApp/ContestActivityEntity _numScores 2
            set GameApp/ContestActivityEntity _scoreKinds 2
            set GameApp/ContestActivityEntity _scoreKinds[1] Time
            set GameApp/ContestActivityEntity _visual2ScoreMultipliers 2
            set GameApp/ContestActivityEntity _visual2ScoreMultipliers[0] 100
            set GameApp/ContestActivityEntity _visual2ScoreMultipliers[1] -1
            add Canvas GameApp/ContestActivityEntity
            set GameApp/ContestActivityEntity/Canvas active off
            add ContentItem GameApp/ContestActivityEntity/Canvas
            add Image GameApp/ContestActivityEntity/Canvas
            add AnswerContentItem GameApp/ContestActivityEntity/Canvas
            add CyveVik.Activities.Modules.Questions.Components.QuestionHolder GameApp/ContestActivityEntity/_questionsContainer
            add CyveVik.Activities.Modules.Questions.Components.QuestionHolder GameApp/ContestActivityEntity/_questionsContainer/QuestionHolder
            add ContestActivityStateCondition GameApp/GameplayScreen
            add ContestActivityIdProvider GameApp/GameplayScreen/ContestActivityStateCondition
            add ConditionGameObjectsActivator GameApp/GameplayScreen/ContestActivityStateCondition
            set GameApp/GameplayScreen/ContestActivityStateCondition/ConditionGameObjectsActivator _gameObjectsToActivate 1
            add QuestionsHudSubview " + Shown + @"
            set " + Shown + @"/QuestionsHudSubview/_contestSubview _activityIdProvider GameApp/GameplayScreen/ContestActivityStateCondition/ContestActivityIdProvider
            add ContestActivator " + Shown + @"
            set " + Shown + @"/ContestActivator _activityIdProvider GameApp/GameplayScreen/ContestActivityStateCondition/ContestActivityIdProvider";

        /// <summary>
        /// This is the object the condition activates while the contest runs. It holds the HUD and
        /// the activator.
        /// </summary>
        private const string Shown = "GameApp/GameplayScreen/ContestActivityStateCondition/ConditionGameObjectsActivator/_gameObjectsToActivate[0]";
        private const string Page = Shown + "/QuestionsHudSubview/_contestSubview/_pageContainer";

        /// <summary>
        /// Each question has 3 answers, with the right one at rightIndex worth score, built from
        /// the Canvas's prefabs.
        /// </summary>
        private static string Question(string holder, string text, int rightIndex, int score) => $@"
            set {holder} _holderTarget._question._textId {text}
            set {holder} _holderTarget._answers 3
            set {holder} _holderTarget._rightIndex {rightIndex}
            set {holder} _holderTarget._score {score}
            set {holder} _holderTarget._questionPrefab GameApp/ContestActivityEntity/Canvas/ContentItem
            set {holder} _holderTarget._answersContainerPrefab GameApp/ContestActivityEntity/Canvas/Image
            set {holder} _holderTarget._answerPrefab GameApp/ContestActivityEntity/Canvas/AnswerContentItem";

        [Fact]
        public void AContestScoresTheRightAnswersAsItsQuestionsSayAndTimesThem()
        {
            const string First = "GameApp/ContestActivityEntity/_questionsContainer/QuestionHolder";
            // Spider: the right index is 1, worth 2. Ant: the right index is 0, worth 1, and its
            // holder is nested under the first one's.
            var play = ToGame(Contest + Question(First, "Legs of a spider?", 1, 2) + Question(First + "/QuestionHolder", "Legs of an ant?", 0, 1));
            Run(2, new ContestSettingsData());
            play.Play("wait 1");
            // The first question shows after a second.
            Assert.Contains("\"Legs of a spider?\"", play.Show(Page));

            // #2 is the second answer, index 1, which is the spider's right one.
            play.Play($"wait 3\nclick \"{Page}/Image(Clone)/AnswerContentItem(Clone)#2/_button\"");
            Assert.Contains("\"Legs of an ant?\"", play.Show(Page));
            // Index 1 again, which is wrong for the ant.
            play.Play($"wait 2.5\nclick \"{Page}/Image(Clone)/AnswerContentItem(Clone)#2/_button\"");

            // The right answer's 2, the wrong one's nothing, in the 6 and a half seconds taken: the result and my row of the
            // board, where the time counts against the score.
            string result = play.Show(Shown + "/QuestionsHudSubview/_contestSubview");
            Assert.Contains("\"2\"", result);
            // 1 + 3 + 2.5 = 6.5 seconds, shown in whole seconds as 00:06.
            Assert.Contains("\"00:06\"", result);
            var row = ScoreboardModel.GetScoreboard(2).Rows.Single();
            // The score counts times 100 and the time times -1: 200 - 6.5 = 193.5. The range
            // allows for rounding either way.
            Assert.InRange(row.TotalScore, 2 * 100 - 7, 2 * 100 - 6);
        }
    }
}
