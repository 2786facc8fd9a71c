/*
 * Renders a ranked results table for the running table poll. When group roles are configured it
 * shows one row per group, named after the role; otherwise it shows one row per participating
 * player, named from their badge. Score and time come from the first two FloatArray entries of
 * each player's session data. Rows are sorted best first, and at most NumInTable of them are drawn
 * with pooled row items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CyveVik.Core.Model.Common.EnumAttributes;
using CyveVik.Core.Model.Models.Users;
using CyveVik.Gamification.Modules.Polls.Entities;
using CyveVik.Gamification.Model.Data;
using CyveVik.Gamification.Modules.Polls.Model.Data.Settings;
using PrinoNo.CoreLib.Patterns.Pool;
using PrinoNo.EnumLib.Model;

namespace CyveVik.Gamification.Modules.Polls.Components.Items.Table
{
    /// <summary>
    /// Table visualizer item
    /// </summary>
    public class TableVisualizerItem : BasePollVisualizerItem<TablePollGameEntity, TablePollSettingsData>
    {
        /// <summary>
        /// Rows are reused from this pool; _items tracks the active ones so each redraw can return
        /// them first.
        /// </summary>
        readonly Pool<TableRowItem> _pool = new Pool<TableRowItem>();
        readonly List<TableRowItem> _items = new List<TableRowItem>();

        [SerializeField] Transform _transformItemsContainer;
        [SerializeField] TableRowItem _itemPrefab;

        [PlayerRole.PlayerRoleEnum]
        [SerializeField] List<int> _groups;

        protected override void UpdateView()
        {
            // A null or empty _groups selects per-player mode; in both modes _groups is passed on,
            // so GetRowName uses the matching naming mode.
            List<TableRowData> rows = GetRows(_groups is {Count: > 0} ? GetSuitableUserDataCollectionFor(_groups) : GetSuitableUserDataCollection(), _groups);
            int length = Mathf.Min(Settings.NumInTable, rows.Count);

            _pool.InitIfNotYet(_itemPrefab, _transformItemsContainer);
            // Returns all previous rows to the pool before drawing, so repeated refreshes don't
            // stack rows.
            _items.DeactivateAndClear(_pool);

            for (int i = 0; i < length; i++)
            {
                TableRowItem item = _pool.CreateOrActivate();
                item.Set(rows[i]);
                _items.Add(item);
            }
        }

        static List<TableRowData> GetRows(IEnumerable<UniversalSessionUserData> userDataCollection, IReadOnlyCollection<int> groupsRoleIds = null)
        {
            List<TableRowData> rows = new List<TableRowData>();

            foreach (UniversalSessionUserData userData in userDataCollection)
            {
                // Expects FloatArray to hold the score at index 0 and the time at index 1.
                rows.Add(new TableRowData {Name = GetRowName(userData.UserId, groupsRoleIds), Score = userData.Data.FloatArray[0], Time = userData.Data.FloatArray[1]});
            }

            rows.Sort(CompareRows);
            return rows;
        }

        static string GetRowName(int userId, IReadOnlyCollection<int> groupsRoleIds)
        {
            if (groupsRoleIds == null || groupsRoleIds.Count == 0)
            {
                return UsersModel.GetBadge(userId).Name;
            }

            int? groupRoleId = UsersModel.GetPlayerRoleFrom(userId, groupsRoleIds);

            // A player with none of the group roles gets an empty name.
            return groupRoleId.HasValue ? EnumModel.GetEnumName<PlayerRole.PlayerRoleEnumAttribute>(groupRoleId.Value) : string.Empty;
        }

        /// <summary>
        /// Ranks by Score * 1000 - Time in descending order, so a higher score wins unless the time
        /// gap exceeds 1000 per score point. Example: score 3 in 40 s gives 2960 and beats score 2
        /// in 10 s at 1990. With equal scores, the shorter time ranks first.
        /// </summary>
        static int CompareRows(TableRowData x, TableRowData y)
        {
            float estimate = x.Score * 1000f - x.Time;

            float estimateY = y.Score * 1000f - y.Time;
            return estimateY.CompareTo(estimate);
        }

        public class TableRowData
        {
            public string Name { get; set; }
            public float Score { get; set; }
            public float Time { get; set; }
        }
    }
}
