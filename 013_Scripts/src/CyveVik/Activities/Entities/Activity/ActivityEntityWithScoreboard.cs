/*
 * Keeps a per-activity scoreboard in step with the local player's score. The entity registers with
 * ScoreboardModel on Awake and unregisters by ActivityId on OnDestroy. While the activity runs it
 * listens to ScoreboardModel.OnOwnScoresChanged. A positive total for this activity either
 * overwrites the player's existing row or is inserted when it beats some row or the board still
 * has room. The rows are then sorted from highest to lowest, cut to NumRowsToSave, and the whole
 * scoreboard is sent to the server. Settings handling comes from the base class, and the player's
 * visual score can be used as the finish-message argument.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyveVik.Activities.Model;
using CyveVik.Activities.Model.Data.Scoreboard;
using CyveVik.Activities.Model.Enumerations;
using CyveVik.Activities.Model.Interfaces;
using CyveVik.App.Model.Eye;
using CyveVik.Core.Model.Users.EnumAttributes;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;
using UnityEngine;

namespace CyveVik.Activities.Entities.Activity
{
    public abstract class ActivityEntityWithScoreboard<T> : ActivityEntityWithSettings<T>, IActivityEntityWithScoreboard
        where T : BaseScoreboardSettingsData, new()
    {
        [SerializeField] private bool _useScoreInFinishMessage = true;
        [SerializeField] private int _scoreIndexInFinishMessage;
        [SerializeField] private int _numScores = 1;
        [SerializeField] private int _numRows = 5;
        [SerializeField] private List<ScoreKind> _scoreKinds = new List<ScoreKind> {ScoreKind.Default};
        [SerializeField] private List<int> _visual2ScoreMultipliers = new List<int> {17};
        [Tooltip("If not empty, we use teams instead users"), PlayerRoleEnum]
        [SerializeField] private List<int> _teamsPlayerRoles = new List<int>();
        [SerializeField] private bool _toResetStoryboard = true;

        /// <summary>
        /// Tracks whether OwnScoresChangedHandler is subscribed, so repeated starts add it only
        /// once and finishes remove it only when it was added.
        /// </summary>
        private bool _ownScoreHandlerAdded;
        

        public bool UseTeams => _teamsPlayerRoles.Count > 0;
        public int NumScores => _numScores;
        public int NumRowsToShow => _numRows;
        public IList<ScoreKind> ScoreKinds => _scoreKinds;
        public IList<int> Visual2ScoreMultipliers => _visual2ScoreMultipliers;
        public IEnumerable<int> TeamsPlayerRoles => _teamsPlayerRoles;
        public bool ToResetStoryboard => _toResetStoryboard;
        /// <summary>
        /// Row limit for the saved board: one row per configured team role when teams are used,
        /// otherwise _numRows. For example, three team roles give 3 rows even though _numRows is 5.
        /// </summary>
        private int NumRowsToSave => UseTeams ? _teamsPlayerRoles.Count : _numRows;
        /// <summary>
        /// Extends the base list {0, 1} with 2, the data id requested for ScoreboardData in
        /// RequestActivityDataFromServer.
        /// </summary>
        protected override List<int> ActivityServerDataIds { get; } = new List<int>
        {
            0, 1, 2
        };

        protected override object[] FinishForFormat => GetFinishForFormat();


        protected override void Awake()
        {
            base.Awake();
            ScoreboardModel.RegisterEntity(this);
        }
        
        protected override void OnDestroy()
        {
            base.OnDestroy();
            ScoreboardModel.UnregisterEntity(ActivityId);
        }
        
        protected override void StartActivityRunning()
        {
            base.StartActivityRunning();
            // Subscribing here rather than in Awake means scores are only collected between
            // StartActivityRunning and FinishActivityRunning.
            AddOwnScoreHandlerIfNotYet();
        }

        protected override void FinishActivityRunning()
        {
            base.FinishActivityRunning();
            RemoveOwnScoreHandlerIfNeed();
        }
        
        protected override void RequestActivityDataFromServer()
        {
            base.RequestActivityDataFromServer();
            // Asks for the scoreboard under data id 2 in addition to the settings the base
            // requests.
            Core.Systems.Communication.CommunicationSystem.RequestActivityUntilSuccess<ScoreboardData>(ActivityId, 2, 3f);
        }
        
        private object[] GetFinishForFormat()
        {
            // When enabled, the finish message gets a single format argument, the own visual score
            // at _scoreIndexInFinishMessage; otherwise the base arguments are kept.
            return _useScoreInFinishMessage ? new object[] {ScoreboardModel.GetOwnVisualScore(ActivityId, _scoreIndexInFinishMessage)} : base.FinishForFormat;
        }
        
        private void AddOwnScoreHandlerIfNotYet()
        {
            if (!_ownScoreHandlerAdded)
            {
                ScoreboardModel.OnOwnScoresChanged += OwnScoresChangedHandler;
                _ownScoreHandlerAdded = true;
            }
        }

        private void RemoveOwnScoreHandlerIfNeed()
        {
            if (_ownScoreHandlerAdded)
            {
                ScoreboardModel.OnOwnScoresChanged -= OwnScoresChangedHandler;
                _ownScoreHandlerAdded = false;
            }
        }
        
        private void OwnScoresChangedHandler(int activityId, ScoreboardRowData scores)
        {
            // Events for other activities are ignored, and so are totals of zero or less, so an
            // empty score never creates a row.
            if (ActivityId == activityId && scores.TotalScore > 0f)
            {
                ModifyScoreboardIfNeed(scores);
            }
        }

        private void ModifyScoreboardIfNeed(ScoreboardRowData scores)
        {
            var scoreboard = ScoreboardModel.GetScoreboard(ActivityId, true);
            var rows = scoreboard.Rows;
            // An update is tried first and an add only when the player has no row yet. An existing
            // row is overwritten whatever its previous total was, and that also counts as a change
            // to send.
            var needSendToServer = UpdateInScoreboardIfNeed(rows, scores) ? true : AddToScoreboardIfNeed(rows, scores);

            if (needSendToServer)
            {
                // Sorting must come before truncating so that the rows dropped are the lowest
                // ones.
                SortByScore(rows);
                TruncateIfNeed(rows);
                Core.Systems.Communication.CommunicationSystem.SendServerActivity(scoreboard, null, null, true);
            }
        }

        /// <summary>
        /// Adds the row when any existing row has a lower total or the board is below its limit.
        /// Example: limit 5, five rows with lowest total 10, own total 12 gives six rows, and
        /// TruncateIfNeed later drops the 10.
        /// </summary>
        private bool AddToScoreboardIfNeed(List<ScoreboardRowData> rows, ScoreboardRowData scores)
        {
            var ownTotalScore = scores.TotalScore;
            var needAdd = rows.Exists(r => r.TotalScore < ownTotalScore) || rows.Count < NumRowsToSave;

            if (needAdd)
            {
                rows.Add(scores);
            }
            
            return needAdd;
        }

        private void TruncateIfNeed(List<ScoreboardRowData> rows)
        {
            // Example: 7 rows with a limit of 5 removes the 2 rows from index 5 onward.
            if (rows.Count > NumRowsToSave)
            {
                rows.RemoveRange(NumRowsToSave, rows.Count - NumRowsToSave);
            }
        }

        private static bool UpdateInScoreboardIfNeed(List<ScoreboardRowData> rows, ScoreboardRowData ownScore)
        {
            // Rows are matched by OwnerId; only Scores is replaced, so OwnerName keeps its stored
            // value.
            var row = rows.Find(r => r.OwnerId == ownScore.OwnerId);
            
            if (row != null)
            {
                row.Scores = ownScore.Scores;
                return true;
            }

            return false;
        }
        
        private static void SortByScore(List<ScoreboardRowData> rows)
        {
            // Comparison orders by TotalScore descending.
            rows.Sort(ScoreboardRowData.Comparison);
        }
    }
}
