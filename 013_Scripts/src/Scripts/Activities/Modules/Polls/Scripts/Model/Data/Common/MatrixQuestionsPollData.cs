/*
 * Extends question poll data with answer patterns and result texts for MatrixPollPopupSubview, and
 * defines the rule for matching a pattern.
 */
using System.Collections.Generic;
using UnityEngine;
using CyveVik.Activities.Modules.Polls.Model.Data.Common;

namespace CyveVik.Activities.Modules.Polls.Model.Data.Common
{
    public class MatrixQuestionsPollData : QuestionsPollData
    {
        public List<MatrixResultData> MatrixResults { get; set; }
        
        public List<string> Results { get; set; }

        /// <summary>
        /// Forces single-choice, untimed, individual play, so each question yields the single
        /// answer that the matrix lookup reads.
        /// </summary>
        public MatrixQuestionsPollData()
        {
            CanSelectMany = false;
            QuestionTimeLimit = 0;
            IsForTeam = false;
            PlayerRoleCaptain = 0;
        }
    }
    
    [System.Serializable]
    public class MatrixResultData
    {
        [SerializeField] public int _resultIndex;
        [SerializeField] public List<int> _answers = new List<int>();

        /// <summary>
        /// Compares only the overlapping prefix. Pattern [1, 0] matches answers [1, 0, 2] but not
        /// [1, 2], and an empty pattern matches anything, so list order decides which pattern wins.
        /// </summary>
        public bool IsSuitable(List<int> answers)
        {
            for (int i = 0; i < Mathf.Min(answers.Count, _answers.Count); i++)
            {
                if (_answers[i] != answers[i])
                {
                    return false;
                }
            }

            return true;
        }
    }
}
