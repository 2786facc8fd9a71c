/*
 * Shows the scoreboard rows of this component's activity using pooled row items. Awake sets up the
 * pool with the row prefab and the container. Each refresh, on enable and whenever a scoreboard
 * for this activity arrives, first releases the rows currently shown and then takes at most the
 * model's row limit from the scoreboard data. The whole view is hidden when no rows are shown.
 */
using System.Collections.Generic;
using UnityEngine;
using CyveVik.Activities.Model;
using CyveVik.Activities.Model.Data.Scoreboard;
using PrinoNo.CoreLib.Patterns.Pool;

namespace CyveVik.Activities.Components.Items
{
    public class ScoreboardItem : BaseActivityComponent
    {
        [SerializeField]
        private GameObject _gameObjectView;

        [SerializeField]
        private Transform _transformItemsContainer;

        [SerializeField]
        private ScoreboardRowItem _rowPrefab;

        /// <summary>
        /// Rows shown in the current refresh; they are released to _pool at the start of the next
        /// refresh.
        /// </summary>
        private readonly Pool<ScoreboardRowItem> _pool = new ();
        private readonly List<ScoreboardRowItem> _items = new ();

        private void Awake() 
        {
            _pool.Init(_rowPrefab, _transformItemsContainer);
        }

        private void OnEnable() 
        {
            UpdateView();
            AddHandlers();
        }

        private void OnDisable() 
        {
            RemoveHandlers();
        }

        private void AddHandlers()
        {
            ScoreboardModel.AddHandler(ScoreboardHandler);
        }

        private void RemoveHandlers()
        {
            ScoreboardModel.RemoveHandler(ScoreboardHandler);
        }

        private void ScoreboardHandler(ScoreboardData data)
        {
            if (data.ActivityId == ActivityId)
                UpdateView();
        }

        private void UpdateView()
        {
            PoolUtil.DeactivateAndClear(_items, _pool);
            var data = ScoreboardModel.GetScoreboard(ActivityId);
            var numRowsToShow = ScoreboardModel.GetNumRowsToShow(ActivityId);
            var rows = data.Rows;
            // The number of rows shown is limited by both the data and the model limit: 10 rows
            // with a limit of 5 show 5, and 3 rows with a limit of 5 show 3.
            var n = Mathf.Min(rows.Count, numRowsToShow);

            for (var i = 0; i < n; i++)
            {
                var rowData = rows[i];
                var item = _pool.CreateOrActivate();
                
                item.Set(rowData, ActivityId);
                // A reused item may sit anywhere among its siblings, so each one is moved to the
                // end to keep the display order the same as the row order.
                item.transform.SetAsLastSibling();
                _items.Add(item);
            }

            // With zero rows, from empty data or a limit of 0, the view is hidden.
            _gameObjectView.SetActive(n > 0);
        }
    }
}
