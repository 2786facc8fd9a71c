/*
 * Keeps the session-shared leaderboard for one game in step with the local player's score. On
 * enable it reads the score and the current session data, hands that data to LeaderBoardModule and
 * merges the player's row. It then listens for new leaderboard data and for score changes and
 * resets. A merge that changes the rows sorts them by descending score, cuts them to
 * _maxNumLeaders and sends the result as shared session data; a merge that changes nothing sends
 * nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using CyveVik.Gamification.Model.EnumAttributes;
using CyveVik.Gamification.Modules.LeaderBoard.Model.Data;
using CyveVik.Gamification.Model;
using CyveVik.Core.Model.Models.EventShared;
using CyveVik.Core.Model.Common.EnumAttributes.Firestore;
using CyveVik.Core.Entities;
using CyveVik.Core.Model.Models.Users;

namespace CyveVik.Gamification.Modules.LeaderBoard.Entities
{
    //--------------------------------------------------------------------------------------------------------------
    public class LeaderBoardEntity : BaseEntity
    {
        //--------------------------------------------
        [SerializeField, GameEnum] int _gameId = default;
        [SerializeField, SessionSharedDataEnum] int _sessionSharedDataId = default;
        [SerializeField] int _maxNumLeaders = 5;
        private int _ownScore = default;
        private LeaderBoardData _leaderBoardData = new LeaderBoardData(); 
        //--------------------------------------------
        void OnEnable()
        {
            // The own score is read first because HandleCurrentLeaderBoardData merges it into the
            // rows right away.
            SetOwnScore();
            HandleCurrentLeaderBoardData();
            AddHandlers();
        }
        //--------------------------------------------
        void OnDisable()
        {
            RemoveHandlers();
        }
        //--------------------------------------------
        private void SetOwnScore()
        {
            _ownScore = GamesScoresModel.GetScore(_gameId);
        }
        //--------------------------------------------
        private void HandleCurrentLeaderBoardData()
        {
            _leaderBoardData = EventSharedModel.GetOrInitSession<LeaderBoardData>(_sessionSharedDataId);
            LeaderBoardHandler(_leaderBoardData);
        }
        //--------------------------------------------
        private void AddHandlers()
        {
            EventSharedModel.DataEvents.AddHandler<LeaderBoardData>(LeaderBoardHandler);
            GamesScoresModel.OnGameScoreChanged += GameScoreChangedHandler;
            GamesScoresModel.OnGameScoreReset += GameScoreResetHandler;

        }
        //--------------------------------------------
        private void RemoveHandlers()
        {
            EventSharedModel.DataEvents.RemoveHandler<LeaderBoardData>(LeaderBoardHandler);
            GamesScoresModel.OnGameScoreChanged -= GameScoreChangedHandler;
            GamesScoresModel.OnGameScoreReset -= GameScoreResetHandler;
        }

        //--------------------------------------------
        private void LeaderBoardHandler(LeaderBoardData leaderBoardData)
        {
            _leaderBoardData = leaderBoardData;
            // The incoming data is handed to LeaderBoardModule before the own row is merged into
            // it.
            LeaderBoardModule.UpdateLeaderBoardData(_gameId, _leaderBoardData);
            ModifyLeaderBoardDataIfNeed();
        }
        //--------------------------------------------
        private void GameScoreChangedHandler(int gameId, int score)
        {
            if (_gameId == gameId)
            {
                _ownScore = score;
                ModifyLeaderBoardDataIfNeed();
            }
        }
        //--------------------------------------------
        private void GameScoreResetHandler(int gameId)
        {
            if (_gameId == gameId)
            {
                // A reset clears the rows locally and updates LeaderBoardModule; no shared data is
                // sent here.
                _leaderBoardData.LeaderBoardRows.Clear();
                LeaderBoardModule.UpdateLeaderBoardData(_gameId, _leaderBoardData);
            }
        }
        //--------------------------------------------
        private void ModifyLeaderBoardDataIfNeed()
        {
            List<LeaderBoardRowData> rows = _leaderBoardData.LeaderBoardRows;
            LeaderBoardRowData ownRow = rows.Find(r => r.UserId == UsersModel.CurrentUserId);

            // An existing row is updated, and otherwise a row may be added. Each path returns true
            // only when the rows changed, and only then are the rows sorted, truncated and sent.
            if (ownRow != null ? UpdateOwnRowIfNeed(ownRow) : AddOwnToLeaderBoardIfNeed(rows))
            {
                SortByScore(rows);
                TruncateIfNeed(rows);
                LeaderBoardModule.SendLeaderBoardData(_sessionSharedDataId, _leaderBoardData);
            }
        }
        //--------------------------------------------
        private bool UpdateOwnRowIfNeed(LeaderBoardRowData ownRow)
        {
            if (ownRow.Score != _ownScore)
            {
                ownRow.Score = _ownScore;
                return true;
            }
            return false;
        }
        //--------------------------------------------
        private bool AddOwnToLeaderBoardIfNeed(List<LeaderBoardRowData> rows)
        {
            // A score of zero or less never creates a row. An existing row is still updated
            // whatever the score.
            if (_ownScore > 0)
            {
                // A row is added when the board has a free slot or some row scores lower. Example
                // with max 5 and scores 10, 8, 6, 4, 2: an own score of 5 beats 4, and after
                // sorting and truncation the board is 10, 8, 6, 5, 4.
                bool isOwnScoreHeightThanOtherAndGoodWay = rows.Exists(r => r.Score < _ownScore) || (rows.Count < _maxNumLeaders);
                if (isOwnScoreHeightThanOtherAndGoodWay)
                {
                    rows.Add(new LeaderBoardRowData
                    {
                        PlayerName = UsersModel.CurrentBadge.Name,
                        Score = _ownScore,
                        UserId = UsersModel.CurrentUserId,
                    });
                    return true;
                }
            }
            return false;
        }
        //--------------------------------------------
        private void TruncateIfNeed(List<LeaderBoardRowData> rows)
        {
            if (rows.Count > _maxNumLeaders)
            {
                // With 7 rows and max 5, RemoveRange(5, 2) drops the two lowest rows after the
                // sort.
                rows.RemoveRange(_maxNumLeaders, (rows.Count - _maxNumLeaders));
            }
        }
        //--------------------------------------------
        private static void SortByScore(List<LeaderBoardRowData> rows)
        {
            // Comparing rhs to lhs sorts in descending order; List.Sort is unstable, so equal
            // scores may come in any order.
            rows.Sort((lhs, rhs) => rhs.Score.CompareTo(lhs.Score));
        }
    }
}
