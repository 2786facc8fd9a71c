/*
 * Fills one scoreboard row: the owner name, a marker shown only for the local user's own row, and
 * the score texts. Each score is turned into a visual score by ScoreboardModel and formatted by
 * its score kind, either as a plain number or as minutes and seconds.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using CyveVik.Core.Modules.Localization.Components.Localizers;
using CyveVik.Activities.Model;
using CyveVik.Activities.Model.Data.Scoreboard;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;

namespace CyveVik.Activities.Components.Items
{
    public class ScoreboardRowItem : MonoBehaviour
    {
        [SerializeField]
        private List<BaseTextLocalizer> _textScores = new ();

        [SerializeField]
        private BaseTextLocalizer _textName;

        [SerializeField]
        private GameObject _gameObjectIsOwnContainer;

        public void Set(ScoreboardRowData data, int activityId)
        {
            _textName.ChangeId(data.OwnerName);
            _gameObjectIsOwnContainer.SetActive(ScoreboardModel.IsOwnScores(activityId, data));
            SetScores(data.Scores, activityId);
        }

        private void SetScores(IReadOnlyList<float> dataScores, int activityId)
        {
            // Only as many scores as both lists allow are written: 3 scores and 2 texts fill 2,
            // and any extra texts keep their earlier content.
            var minScoreCount = Mathf.Min(dataScores.Count, _textScores.Count);

            for (var i = 0; i < minScoreCount; i++)
            {
                var scoreValue = dataScores[i];
                var score = ScoreboardModel.ConvertToVisualScore(activityId, scoreValue, i);
                
                // Default kinds use an invariant-culture number and Time kinds use mm:ss; any
                // other kind throws, so each new ScoreKind needs its own case here.
                switch (ScoreboardModel.GetScoreKind(activityId, i))
                {
                    case Model.Enumerations.ScoreKind.Default:
                        _textScores[i].ChangeId(score.ToString(CultureInfo.InvariantCulture));
                        break;
                    case Model.Enumerations.ScoreKind.Time:
                        _textScores[i].ChangeId(StringUtil.GetTimeMmSs(score));
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
    }
}
