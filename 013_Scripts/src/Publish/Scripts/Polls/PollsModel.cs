/*
 * Data shapes for polls: a Firestore record for answers and plain classes for questions, matrix
 * results, figure/colour polls and themes.
 */
using System;
using System.Collections.Generic;
using Firebase.Firestore;
using UnityEngine;
using Random = UnityEngine.Random;

namespace CyveVik.Gamification.Modules.Polls.Model.Data.Misc
{
    [FirestoreData]
    public class AnswersFirestoreData : Core.Model.Common.Data.Firestore.FirestoreBytesData
    {
        [FirestoreProperty]
        public int[] Answers { get; set; } = new int[] { };
    }
    
    public class MatrixQuestionsPollData : QuestionsPollData
    {
        public List<MatrixResultData> MatrixResults { get; set; }
        public List<string> Results { get; set; }

        /// <summary>
        /// Fixes a matrix poll as individual and single-choice, with a zero time limit and captain
        /// role 0.
        /// </summary>
        public MatrixQuestionsPollData()
        {
            CanSelectMany = false;
            QuestionTimeLimit = 0;
            IsForTeam = false;
            PlayerRoleCaptain = 0;
        }
    }

    public class QuestionsPollData
    {
        public List<QuestionData> Questions { get; set; }
        /// <summary>
        /// Compared with stored user data to detect an activity the user has already answered.
        /// </summary>
        public long LastActivityId { get; set; }
        public bool CanSelectMany { get; set; }
        public float QuestionTimeLimit { get; set; }
        public bool IsForTeam { get; set; }
        public int PlayerRoleCaptain { get; set; }
    }
    
    public class ThemeData
    {
        public string Title { get; set; }
        public string Theme { get; set; }
    }

    [Serializable]
    public class MatrixResultData
    {
        [SerializeField] 
        public List<int> _answers = new List<int>();
        [SerializeField]
        public int _resultIndex = 0;

        /// <summary>
        /// Compares only the overlapping prefix of the pattern and the answers. Pattern [1,0]
        /// matches answers [1,0,2]. Pattern [1,2] fails against [1,0]. An empty pattern matches any
        /// answers.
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

    public class FigureColorPollData
    {
        public List<Sprite> Sprites { get; set; }
        public List<Color> Colors { get; set; }
        /// <summary>
        /// Compared with the session data's LastActivityId so a user who has already answered is
        /// not shown the poll again.
        /// </summary>
        public long LastActivityId { get; set; }
        /// <summary>
        /// The role checked to decide who may answer for the team.
        /// </summary>
        public int PlayerRoleCaptain { get; set; }
    }
    
    [Serializable]
    public class QuestionData
    {
        [SerializeField] public string _question = string.Empty;
        [SerializeField] public List<string> _answers = new List<string>();
        [SerializeField] public List<int> _rightAnswers = new List<int>();
        [SerializeField] public float _score = 1f;
    }
}
