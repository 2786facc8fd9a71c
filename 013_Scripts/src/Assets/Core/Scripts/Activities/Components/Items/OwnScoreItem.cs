/*
 * Shows the local user's visual score at a configured index for this component's activity. The
 * text is refreshed on enable, when the model reports changed own scores for this activity, and
 * when a scoreboard for this activity arrives.
 */
using System.Globalization;
using UnityEngine;
using CyveVik.Core.Modules.Localization.Components.Localizers;
using CyveVik.Activities.Model;
using CyveVik.Activities.Model.Data.Scoreboard;

namespace CyveVik.Activities.Components.Items
{
    public class OwnScoreItem : BaseActivityComponent
    {
        [SerializeField]
        private BaseTextLocalizer _textScore;

        [SerializeField]
        private int _scoreIndex;

        private void OnEnable()
        {
            UpdateView();
            ScoreboardModel.OnOwnScoresChanged += OwnScoresChangedHandler;
            ScoreboardModel.AddHandler(ScoreboardHandler);
        }

        private void OnDisable()
        {
            ScoreboardModel.OnOwnScoresChanged -= OwnScoresChangedHandler;
            ScoreboardModel.RemoveHandler(ScoreboardHandler);
        }

        private void OwnScoresChangedHandler(int activityId, ScoreboardRowData data)
        {
            if (ActivityId == activityId)
                UpdateView();
        }

        private void ScoreboardHandler(ScoreboardData data)
        {
            if (data.ActivityId == ActivityId)
                UpdateView();
        }

        private void UpdateView()
        {
            var score = ScoreboardModel.GetOwnVisualScore(ActivityId, _scoreIndex);
            // Invariant culture keeps the number format the same on every device locale; the
            // result is passed to the localizer as its id.
            _textScore.ChangeId(score.ToString(CultureInfo.InvariantCulture));
        }
    }
}
