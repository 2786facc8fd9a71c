/*
 * Shows LeaderBoardModule's data for one game as a list of pooled row items. On enable it draws
 * the module's current data for its game id. It then redraws whenever OnLeaderBoardUpdated fires
 * for that id and ignores other ids.
 */
using System.Collections.Generic;
using UnityEngine;
using CyveVik.Gamification.Modules.LeaderBoard.Components;
using CyveVik.Gamification.Model.EnumAttributes;
using CyveVik.Gamification.Modules.LeaderBoard.Model.Data;
using PrinoNo.CoreLib.Patterns.Pool;
using CyveVik.Core.Entities;
using CyveVik.Core.Model.Models.Users;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.Gamification.Modules.LeaderBoard.Entities
{
    //--------------------------------------------------------------------------------------------------------------
    public class LeaderBoardVisualizerEntity : BaseEntity
    {
        //--------------------------------------------
        [SerializeField, GameEnum] private int _gameId = default;
        [SerializeField] private GameObject _gameObjectView = default;
        [SerializeField] private Transform _transformItemsContainer = default;
        [SerializeField] private LeaderBoardItem _leaderBoardItemPrefab = default; 
        private readonly Pool<LeaderBoardItem> _leaderBoardItemsPool = new Pool<LeaderBoardItem>(); 
        private readonly List<LeaderBoardItem> _leaderBoardItems = new List<LeaderBoardItem>();

        //--------------------------------------------
        void Awake()
        {
            // Awake runs before the first OnEnable, so the pool is ready for the first UpdateView.
            _leaderBoardItemsPool.Init(_leaderBoardItemPrefab, _transformItemsContainer);
        }
        //--------------------------------------------
        void OnEnable()
        {
            UpdateView();
            AddHandlers();
        }
        //--------------------------------------------
        void OnDisable()
        {
            RemoveHandlers();
        }
        //--------------------------------------------
        private void AddHandlers()
        {
            LeaderBoardModule.OnLeaderBoardUpdated += LeaderBoardUpdatedHandler;
        }
        //--------------------------------------------
        private void RemoveHandlers()
        {
            LeaderBoardModule.OnLeaderBoardUpdated -= LeaderBoardUpdatedHandler;
        }
        //--------------------------------------------
        private void LeaderBoardUpdatedHandler(int leaderBoardId, LeaderBoardData data)
        {
            if (_gameId == leaderBoardId)
            {
                UpdateView(data);
            }
        }
        //--------------------------------------------
        private void UpdateView()
        {
            UpdateView(LeaderBoardModule.GetLeaderBoard(_gameId));
        }
        //--------------------------------------------
        private void UpdateView(LeaderBoardData data)
        {
            // The whole view is hidden when there are no rows, as after a score reset clears them.
            _gameObjectView.SetActive(data.LeaderBoardRows.Count > 0);
            // All shown items go back to the pool first, so each update rebuilds the list from
            // scratch.
            PoolUtil.DeactivateAndClear(_leaderBoardItems, _leaderBoardItemsPool);
            data.LeaderBoardRows.ForEach(r => {
                bool isOwn = r.UserId == UsersModel.CurrentUserId;
                LeaderBoardItem leaderBoardItem = _leaderBoardItemsPool.CreateOrActivate();
                // The row shows VisualScore rather than Score, and isOwn marks the current user's
                // row.
                leaderBoardItem.Set(r.PlayerName, r.VisualScore, isOwn);
                // A reused pooled item may keep an old position, so moving each item to the end
                // makes sibling order follow row order.
                leaderBoardItem.transform.SetAsLastSibling();
                _leaderBoardItems.Add(leaderBoardItem);
            });
        }
    }
}
