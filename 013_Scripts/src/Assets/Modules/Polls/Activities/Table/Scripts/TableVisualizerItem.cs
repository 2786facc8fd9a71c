/*
 * Builds the results table for the running table poll from this run's session data. With a
 * non-empty _teams list there is one row per team, taken from the first member found and named by
 * the team role. Otherwise every matching player gets a row, named by their badge. Rows are ranked
 * by score, then time, and only the top NumInTable rows are shown, using pooled row items.
 */
using System.Collections.Generic;
using UnityEngine;
using CyveVik.Activities.Modules.Polls.Entities;
using CyveVik.Activities.Modules.Polls.Model.Data.Settings;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Model.Users.EnumAttributes;
using CyveVik.Libs.SerializationLib.Data.Stored.User;
using PrinoNo.CoreLib.Patterns.Pool;
using PrinoNo.EnumLib.Model;

namespace CyveVik.Activities.Modules.Polls.Components.Items.Table
{
    public class TableVisualizerItem : BasePollVisualizerItem<TablePollActivityEntity, TablePollSettingsData>
    {
        [SerializeField]
        private Transform _transformItemsContainer;
        
        [SerializeField]
        private TableRowItem _itemPrefab;
        
        [PlayerRoleEnum]
        [SerializeField]
        private List<int> _teams;

        private readonly Pool<TableRowItem> _pool = new Pool<TableRowItem>();
        private readonly List<TableRowItem> _items = new List<TableRowItem>();
        
        protected override void UpdateView()
        {
            var sortedDataCollection = _teams != null && _teams.Count > 0
                ? GetRows(GetSuitableUserDataCollectionFor(_teams), _teams)
                : GetRows(GetSuitableUserDataCollection());
            // NumInTable caps the rows. Example: 3 with 5 rows shows the top 3, while 10 with 5
            // rows shows 5.
            int numItems = Mathf.Min(Settings.NumInTable, sortedDataCollection.Count);
            
            _pool.InitIfNotYet(_itemPrefab, _transformItemsContainer);
            _items.DeactivateAndClear(_pool);
            
            for (int i = 0; i < numItems; i++)
            {
                var item = _pool.CreateOrActivate();
                // Reused pooled items can sit anywhere among their siblings, so each item is moved
                // to the end to make the displayed order follow the rank.
                item.transform.SetAsLastSibling();
                item.Set(sortedDataCollection[i]);
                _items.Add(item);
            }
        }

        private static List<TableRowData> GetRows(
            IEnumerable<UniversalSessionUserData> userDataCollection, IReadOnlyCollection<int> teamsRoleIds = null)
        {
            var rows = new List<TableRowData>();
            
            foreach (var item in userDataCollection)
            {
                // FloatArray[0] is read as the score and FloatArray[1] as the time.
                rows.Add(new TableRowData()
                {
                    Name = GetRowName(item.UserId, teamsRoleIds),
                    Score = item.Data.FloatArray[0],
                    Time = item.Data.FloatArray[1]
                });
            }

            rows.Sort(CompareRows);
            
            return rows;
        }
        
        private static string GetRowName(int userId, IReadOnlyCollection<int> teamsRoleIds)
        {
            if (teamsRoleIds == null || teamsRoleIds.Count == 0)
            {
                return UsersModel.GetBadge(userId).Name;
            }

            int? playerRoleId = UsersModel.GetPlayerRoleFrom(userId, teamsRoleIds);
            return playerRoleId == null
                ? string.Empty
                : EnumModel.GetEnumName<PlayerRoleEnumAttribute>(playerRoleId.Value);
        }

        private static int CompareRows(TableRowData x, TableRowData y)
        {
            // Rank is score × 1000 minus time, so score decides unless two scores are nearly
            // equal, and a shorter time wins a tie. Example: score 3, time 40 gives 2960, and
            // score 2, time 5 gives 1995. The arguments are compared in reverse so the highest
            // rank comes first.
            float xRank = x.Score * 1000 - x.Time;
            float yRank = y.Score * 1000 - y.Time;
            
            return yRank.CompareTo(xRank);
        }

        public class TableRowData
        {
            public string Name { get; set; }
            public float Score { get; set; }
            public float Time { get; set; }
        }
    }
}
