/*
 * Tests the polls in the Game scene, built by script from the polls module, the HUD subview and an
 * activity condition whose first activated object holds the poll's visualizer. Wake stores
 * optional settings and a new ActivitiesData that marks activity 0 as running; the game picks both
 * up from the stored data. Polls are answered in two ways: by clicking the HUD popup's items, and
 * through Other clients. An Other publishes pings, session answers and team answers on chat
 * channels, and keeps every channel message it receives. Assertions read the diagram's legend and
 * the table's rows by regular expressions over Show's text. Dispose makes each Other leave before
 * the game disconnects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CyveVik.Activities.Model;
using CyveVik.Activities.Model.Data;
using CyveVik.Activities.Model.Data.Activities;
using CyveVik.Activities.Model.Enumerations;
using CyveVik.Activities.Model.Utils;
using CyveVik.Activities.Modules.Polls.Model.Data.Common;
using CyveVik.Activities.Modules.Polls.Model.Data.Settings;
using CyveVik.Activities.Modules.Polls.Model.Data.Volatile;
using CyveVik.Core.Model.Activities;
using CyveVik.Core.Model.Shared;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Model.Users.Data;
using CyveVik.Core.Services.Server;
using CyveVik.Core.Systems.Communication;
using CyveVik.Core.Systems.Communication.Model.Data;
using CyveVik.Libs.SerializationLib.Data;
using CyveVik.Libs.SerializationLib.Data.Common;
using CyveVik.Libs.SerializationLib.Data.Stored.User;
using Photon.Chat;
using Photon.Pun;
using Xunit;
using static CyveVik.Tests.Frames;

namespace CyveVik.Tests
{
    // Polls in the Game scene, woken as the admin wakes them, answered here and by another user's client.
    public class PollsTests : IDisposable
    {
        /// <summary>
        /// The first object the activator switches on; visualizers are added under it, so they are
        /// shown only while activity 0 runs.
        /// </summary>
        private const string Shown = "GameApp/GameplayScreen/ActivityStateCondition/ConditionGameObjectsActivator/_gameObjectsToActivate[0]";
        private const string Hud = "GameApp/GameplayScreen/PollsHudSubview/";
        /// <summary>
        /// A full type name, given to add like the short component names; each add nests a new
        /// holder one level deeper in the container.
        /// </summary>
        private const string Holder = "CyveVik.Activities.Modules.Polls.Components.DataHolders.QuestionHolder";
        /// <summary>
        /// Filled by the Other constructor itself, so Dispose reaches every Other created, even
        /// after a failed assert.
        /// </summary>
        private readonly List<Other> _others = new List<Other>();

        // The other users leave the game, then this one.
        public void Dispose()
        {
            _others.ForEach(o => o.Leave());
            CommunicationSystem.DisconnectAll();
            Until(() => !PhotonNetwork.IsConnected);
        }

        // Another user's client: its chat publishes what its CommunicationSystem would (its pings and its answers).
        private sealed class Other : IChatClientListener
        {
            public readonly ChatClient Client;
            public readonly List<SerializedData> Received = new List<SerializedData>();
            private readonly int _userId;

            /// <summary>
            /// The role bit is playerRoleId minus one: role 10 gives mask 1L &lt;&lt; 9, which is
            /// 512, and role 0 gives mask 0, with no role.
            /// </summary>
            public Other(List<Other> others, int userId, int playerRoleId = 0)
            {
                others.Add(this);
                _userId = userId;
                Client = new ChatClient(this);
                Client.Connect(null, PhotonNetwork.PhotonServerSettings.AppSettings.AppVersion, new AuthenticationValues(userId.ToString()));
                Until(() => Client.State == ChatState.ConnectedToFrontEnd);
                // History 0: only messages published after subscribing are received.
                Client.Subscribe(new[] {".hdn.v.nr0"}, 0);
                // The ping carries badge, role and room area data, all at version 1; the game
                // counts the user as observed once it is handled.
                Send(new UserPingData
                {
                    SenderUserId = userId,
                    Badge = new BadgeData {UserId = userId, Name = "User " + userId, Version = 1},
                    PlayerRole = new PlayerRoleData {UserId = userId, Mask = playerRoleId == 0 ? 0 : 1L << (playerRoleId - 1), Version = 1},
                    RoomArea = new RoomAreaData {UserId = userId, Version = 1}
                });
                Until(() => CyveVik.App.Model.Players.PlayersModel.GetOtherObservedPlayers().Contains(userId));
            }

            // The answer as the poll's popup stores it in the user's universal session data.
            public void Answer(int version, int[] answers = null, float[] scoreAndTime = null)
            {
                // The version must be higher than the last one sent for this user, since the wait
                // below looks for that exact version.
                Send(new UniversalSessionUserData
                {
                    UserId = _userId, Version = version, Data = new UniversalSerializedData
                    {
                        ActivityStartId = ActivitiesUtil.GetActivityStartId(0), IntArray = answers ?? new int[0],
                        FloatArray = scoreAndTime ?? new float[0]
                    }
                });
                // Waits until the game's UsersModel holds this version, so the answer is in place
                // before the test goes on.
                Until(() => UsersModel.GetUniversalSession(_userId).Version == version);
            }

            public void Leave()
            {
                // The exit message takes the user out of the observed players before its chat
                // client closes.
                Send(new ExitGameData {SenderUserId = _userId});
                Until(() => !CyveVik.App.Model.Players.PlayersModel.GetOtherObservedPlayers().Contains(_userId));
                Client.Disconnect();
            }

            /// <summary>
            /// Pings and answers default to this channel; Finish passes a different one.
            /// </summary>
            private void Send(SerializedData data, string channel = ".hdn.v.nr0") => Client.PublishMessage(channel, SerializedData.Serialize(data));

            // The captain's answers, as its popup sends them to its team in the room.
            public void Finish(params int[] answers) =>
                Send(new FinishAnswersVolatileData {SenderUserId = _userId, AnswersCollection = {new AnswersFirestoreData {Answers = answers}}}, ".hdn.v.r0");

            /// <summary>
            /// Pumps this client's chat on each check, so its incoming messages land in Received
            /// while waiting.
            /// </summary>
            public void Until(Func<bool> done) => Frames.Until(() => { Client.Service(); return done(); });

            void IChatClientListener.OnConnected() { }
            void IChatClientListener.OnSubscribed(string[] channels, bool[] results) { }
            /// <summary>
            /// Keeps every channel message, the game's own published session data included, for
            /// later asserts.
            /// </summary>
            void IChatClientListener.OnGetMessages(string channel, string[] senders, object[] messages) =>
                Received.AddRange(messages.Select(SerializedData.Deserialize));
            void IChatClientListener.OnPrivateMessage(string sender, object message, string channel) { }
        }

        // A guest (or the admin) in the Game scene that holds the polls' module, their HUD subview and, shown while
        // activity 0 runs, what the SCENE lines put in (the poll's entity, its questions, its visualizer).
        private static Launching ToGame(string scene, bool asAdmin = false)
        {
            // Welcome comes first; the models are then reset before Go, so nothing from the launch
            // or from an earlier test stays in them.
            var play = new Launching().Welcome(asAdmin);
            // The models as a new start holds them, every activity asleep.
            SharedModel.ResetData();
            ActivitiesModel.ResetData();
            UsersModel.ResetData();
            ActivitiesStatesModel.HandleActivitiesStates(new ActivitiesData());
            // The last set line gives the activator a single object to switch on, the one Shown
            // names.
            play.Go(@"add CoreActivitiesModule GameApp
                add PollsModule GameApp
                add PollsHudSubview GameApp/GameplayScreen
                add ActivityStateCondition GameApp/GameplayScreen
                add ConditionGameObjectsActivator GameApp/GameplayScreen/ActivityStateCondition
                set GameApp/GameplayScreen/ActivityStateCondition/ConditionGameObjectsActivator _gameObjectsToActivate 1
                " + scene);
            // Go's own wait may end before the room is joined, so this waits for it.
            Until(() => PhotonNetwork.InRoom);
            return play;
        }

        // What the admin's client stores on the server to wake activity 0 (its settings first, if it has some); every
        // client's CoreActivitiesModule takes the wake from its poll of the stored data.
        private static void Wake(Launching play, BaseSettingsData settings = null)
        {
            // The settings are stored as activity 0's data, id 1 and version 1, before the wake,
            // so the popup can read them when it opens.
            if (settings != null)
            {
                settings.ActivityId = 0;
                settings.DataId = 1;
                settings.Version = 1;
                ServerService.UpdateEventActivityData(SharedModel.EventId, settings, null, null);
            }
            // The new version is one above the one stored, for example 3 becomes 4, so the game
            // takes it as a change.
            var activities = new ActivitiesData {Version = SharedModel.GetOrInitServer<ActivitiesData>(5).Version + 1};
            activities.NonSleepingActivities.Add(new ActivityData {ActivityId = 0, StartServerTime = ServerService.GetServerTime()});
            ServerService.UpdateEventSharedData(SharedModel.EventId, activities, null, null);
            // Waits for the game to see activity 0 as running; the one-second wait then lets the
            // popup open.
            Until(() => ActivitiesStatesModel.GetActivityState(0) == ActivityState.Running);
            play.Play("wait 1");
        }

        // The set lines of a question holder at PATH: its question, its answers, the right one (from 0) and its score.
        private static string Question(string path, string question, int right, float score, params string[] answers) =>
            string.Join("\n", new[]
            {
                $"set {path} _holderTarget._question {question}", $"set {path} _holderTarget._answers {answers.Length}",
                $"set {path} _holderTarget._rightAnswers 1", $"set {path} _holderTarget._rightAnswers[0] {right}",
                $"set {path} _holderTarget._score {score}"
            }.Concat(answers.Select((a, i) => $"set {path} _holderTarget._answers[{i}] {a}")));

        // The diagram's legend as shown, by answer.
        private static string Legend(Launching play) => string.Join(", ", System.Text.RegularExpressions.Regex
            .Matches(play.Show(Shown), "_textPercent  \"(.*)\"\\s+_textLegend  \"(.*)\"")
            .Select(m => m.Groups[2].Value + " " + m.Groups[1].Value).OrderBy(l => l));

        // The table's rows as shown, in their order.
        private static string Rows(Launching play) => string.Join(", ", System.Text.RegularExpressions.Regex
            .Matches(play.Show(Shown + "/TableVisualizerItem/_transformItemsContainer"), "_textScore  \"(.*)\"\\s+_textTime  \"(.*)\"\\s+_textName  \"(.*)\"")
            .Select(m => $"{m.Groups[3].Value} {m.Groups[1].Value} {m.Groups[2].Value}"));

        // A click on the popup's Nth answer.
        private static string Answer(string popup, int nth) =>
            $"click \"{Hud}{popup}/_transformItemsContainer/_itemPrefab(Clone)#{nth}/_button\"\nwait 1";

        [Fact]
        public void TheAnswersOfTwoClientsMakeTheDiagramsPercents()
        {
            var play = ToGame("add DiagramPollActivityEntity GameApp\nadd DiagramVisualizerItem " + Shown);
            var other = new Other(_others, 1701);
            Wake(play, new DiagramPollSettingsData {Question = "Tea or coffee?", Answers = new[] {"Tea", "Coffee", "Water"}});
            Assert.Contains("_textQuestion  \"Tea or coffee?\"", play.Show(Hud + "_diagramPollPopupSubview"));

            // Click #2 gives Coffee, index 1, and the other user answers index 0, Tea; one vote
            // each gives 50% apiece and 0% for Water.
            play.Play(Answer("_diagramPollPopupSubview", 2));
            other.Answer(1, answers: new[] {0});
            play.Play("wait 1");

            Assert.False(Launching.IsShown(Hud + "_diagramPollPopupSubview"));
            Assert.Equal("Coffee 50.0%, Tea 50.0%, Water 0.0%", Legend(play));
            // The game publishes its own answer as universal session data, index 1, which the
            // other client must receive.
            other.Until(() => other.Received.OfType<UniversalSessionUserData>()
                .Any(d => d.UserId == UsersModel.CurrentUserId && d.Data.IntArray.SequenceEqual(new[] {1})));
        }

        [Fact]
        public void TheTableRanksBothClientsByScoreAndCountsTheLastAnswerOfEach()
        {
            const string container = "GameApp/TablePollActivityEntity/_gameObjectQuestionsContainer";
            var play = ToGame($@"add TablePollActivityEntity GameApp
                add {Holder} {container}
                add {Holder} {container}/QuestionHolder
                add TableVisualizerItem {Shown}
                {Question(container + "/QuestionHolder", "2+2?", 1, 1, "3", "4")}
                {Question(container + "/QuestionHolder/QuestionHolder", "The sky?", 0, 2, "Blue", "Red")}");
            var other = new Other(_others, 1701);
            Wake(play, new TablePollSettingsData {NumInTable = 5});

            // Click #1 on each question: "3" is wrong on 2+2, scoring 0, and "Blue" is right on
            // the sky, scoring 2, for a total of 2.
            play.Play(Answer("_tablePollPopupSubview", 1) + "\n" + Answer("_tablePollPopupSubview", 1));
            Assert.Contains("<b>2</b>", play.Show(Hud + "_tablePollPopupSubview/_textResult"));
            other.Answer(1, scoreAndTime: new[] {1f, 0.5f});
            play.Play("wait 1");
            // The other user scores 1 in 0.5 seconds, shown as 00:00, and ranks below the guest's
            // 2.
            Assert.Matches("^Guest Smith 2 00:0[0-9], User 1701 1 00:00$", Rows(play));

            // Version 2 replaces the other user's answer with a score of 3, which moves it to the
            // top.
            other.Answer(2, scoreAndTime: new[] {3f, 0.5f});
            play.Play("wait 1");
            Assert.Matches("^User 1701 3 00:00, Guest Smith 2 00:0[0-9]$", Rows(play));
        }

        [Fact]
        public void TheMatrixPollsAnswersPickItsResult()
        {
            const string entity = "GameApp/MatrixPollActivityEntity";
            // The nested result holder's answers are [0, 1], its first entry left unset, with
            // result index 1; the first holder has no result index set.
            var play = ToGame($@"add MatrixPollActivityEntity GameApp
                add {Holder} {entity}/_gameObjectQuestionsContainer
                add {Holder} {entity}/_gameObjectQuestionsContainer/QuestionHolder
                add MatrixResultHolder {entity}/_gameObjectMatrixResultsContainer
                add MatrixResultHolder {entity}/_gameObjectMatrixResultsContainer/MatrixResultHolder
                {Question(entity + "/_gameObjectQuestionsContainer/QuestionHolder", "Cats?", 0, 1, "Yes", "No")}
                {Question(entity + "/_gameObjectQuestionsContainer/QuestionHolder/QuestionHolder", "Dogs?", 0, 1, "Yes", "No")}
                set {entity}/_gameObjectMatrixResultsContainer/MatrixResultHolder _holderTarget._answers 2
                set {entity}/_gameObjectMatrixResultsContainer/MatrixResultHolder/MatrixResultHolder _holderTarget._resultIndex 1
                set {entity}/_gameObjectMatrixResultsContainer/MatrixResultHolder/MatrixResultHolder _holderTarget._answers 2
                set {entity}/_gameObjectMatrixResultsContainer/MatrixResultHolder/MatrixResultHolder _holderTarget._answers[1] 1
                set {entity} _results 2
                set {entity} _results[0] Pet lover
                set {entity} _results[1] Cat person");
            Wake(play);

            // Clicks #1 and then #2 answer with indices 0 and 1, matching the nested holder, so
            // its result index 1, Cat person, is shown.
            play.Play(Answer("_matrixPollPopupSubview", 1) + "\n" + Answer("_matrixPollPopupSubview", 2));

            Assert.Contains("\"Cat person\"", play.Show(Hud + "_matrixPollPopupSubview/_textResult"));
        }

        [Fact]
        public void TheFinalPollsExportWritesEachUsersResultAsATsvLine()
        {
            const string container = "GameApp/FinalPollActivityEntity/_gameObjectQuestionsContainer";
            var play = ToGame($@"add FinalPollActivityEntity GameApp
                add {Holder} {container}
                add {Holder} {container}/QuestionHolder
                {Question(container + "/QuestionHolder", "2+2?", 0, 1, "4", "3")}
                {Question(container + "/QuestionHolder/QuestionHolder", "The sky?", 0, 2, "Blue", "Red")}", asAdmin: true);
            Wake(play);
            // The admin then confirms a popup that comes up during the ten-second wait.
            play.Play("wait 10\nclick BasicPopups/_confirmPopupSubview/_buttonYes\nwait 1");

            // Both questions have index 0 as their right answer, so clicks #1 and #1 score 1 plus
            // 2, which is 3.
            play.Play(Answer("_finalPollPopupSubview", 1) + "\n" + Answer("_finalPollPopupSubview", 1));
            Assert.Contains("<b>3</b>", play.Show(Hud + "_finalPollPopupSubview/_textResult"));
            string file = Path.Combine(Directory.CreateTempSubdirectory().FullName, "final.tsv");
            play.Play("export " + file);

            string[] lines = File.ReadAllLines(file);
            Assert.Equal("Email\tName\tPosition\tCompany\tResult Score\tTime\tNumber of Trying\tActivityStartId", lines[0]);
            // The admin's line holds score 3 and one try, and ends with activity 0's start id.
            Assert.Matches($"^admin@zmeet.example\tGuest Smith\tHost\tzMEET\t3\t[0-9.]+\t1\t{ActivitiesUtil.GetActivityStartId(0)}$", lines.Single(l => l.StartsWith("admin")));
        }

        [Fact]
        public void InTeamModeTheCaptainAnswersOnceAndTheDiagramCountsOneAnswerATeam()
        {
            var play = ToGame($@"add DiagramPollActivityEntity GameApp
                set GameApp/DiagramPollActivityEntity _isForTeam true
                set GameApp/DiagramPollActivityEntity _playerRoleCaptain 9
                add TeamDiagramPollActivator {Shown}
                add DiagramVisualizerItem {Shown}
                set {Shown}/DiagramVisualizerItem _teams 2
                set {Shown}/DiagramVisualizerItem _teams[0] 9
                set {Shown}/DiagramVisualizerItem _teams[1] 10");
            // Bit 8 is role 9, the same mapping Other uses, so the local user is the captain of
            // team 9.
            UsersModel.CurrentPlayerRole.Mask = 1 << 8;
            var other = new Other(_others, 1701, 10);
            var third = new Other(_others, 1702, 10);
            Wake(play, new DiagramPollSettingsData {Question = "Tea or coffee?", Answers = new[] {"Tea", "Coffee", "Water"}});

            play.Play(Answer("_diagramPollPopupSubview", 1));
            // Both others are in team 10 and answer differently, yet only one answer counts for
            // each team: Tea from team 9 and Coffee from team 10, giving 50% each.
            other.Answer(1, answers: new[] {1});
            third.Answer(1, answers: new[] {2});
            play.Play("wait 1");

            Assert.Equal("Coffee 50.0%, Tea 50.0%, Water 0.0%", Legend(play));
            // Turning the activator off and on runs it again; the popup stays hidden because this
            // user has already answered.
            play.Play($"set {Shown}/TeamDiagramPollActivator active off\nset {Shown}/TeamDiagramPollActivator active on\nwait 1");
            Assert.False(Launching.IsShown(Hud + "_diagramPollPopupSubview"));
        }

        [Fact]
        public void InTeamModeTheOthersPopupTakesTheCaptainsAnswers()
        {
            var play = ToGame($@"add DiagramPollActivityEntity GameApp
                set GameApp/DiagramPollActivityEntity _isForTeam true
                set GameApp/DiagramPollActivityEntity _playerRoleCaptain 9
                add TeamDiagramPollActivator {Shown}");
            var captain = new Other(_others, 1701, 9);
            Wake(play, new DiagramPollSettingsData {Question = "Tea or coffee?", Answers = new[] {"Tea", "Coffee", "Water"}});

            // A non-captain's click brings a message about the captain instead of an answer.
            play.Play(Answer("_diagramPollPopupSubview", 1));
            Assert.Contains("captain", play.Show("BasicPopups/_messagePopupSubview"));
            // The captain's answers arrive on the room channel; the popup closes and takes index 2
            // as this user's stored answer.
            captain.Finish(2);
            Until(() => !Launching.IsShown(Hud + "_diagramPollPopupSubview"));

            Assert.Equal(new[] {2}, UsersModel.CurrentUniversalSession.Data.IntArray);
        }
    }
}
