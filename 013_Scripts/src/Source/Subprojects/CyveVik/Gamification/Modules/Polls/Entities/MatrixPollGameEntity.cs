/*
 * Starts a matrix poll when its game runs. The poll data is built once, in Awake or on first
 * access, from questions and matrix results gathered from two containers' hierarchies plus the
 * inspector's result strings. It is then reused, with only LastActivityId updated on each start
 * before it goes to PollsModule.
 */
using System.Collections.Generic;
using UnityEngine;
using CyveVik.Gamification.Entities.Game;
using CyveVik.Gamification.Model.Utils;
using CyveVik.Gamification.Modules.Polls.Model.Data.Misc;
using PrinoNo.CoreLib.Patterns.DataHolder;

namespace CyveVik.Gamification.Modules.Polls.Entities
{
    public sealed class MatrixPollGameEntity : WithoutSettingsGameEntity
    {
        [SerializeField] GameObject _gameObjectQuestionsContainer;
        [SerializeField] GameObject _gameObjectMatrixResultsContainer;
        /// <summary>
        /// Assigned to the poll data as the same list instance, so a change to one shows in the
        /// other.
        /// </summary>
        [SerializeField] List<string> _results = new List<string>();

        MatrixQuestionsPollData _data;

        protected override void StartGameRunning()
        {
            base.StartGameRunning();

            // Overwrites the id on the shared data object, so each start tags it with the current
            // run.
            Data.LastActivityId = GamesUtil.GetLastActivityId(GameId);

            PollsModule.StartMatrixPoll(Data);
        }

        void Awake()
        {
            if (_data == null)
            {
                InitData();
            }
        }

        void InitData()
        {
            _data = new MatrixQuestionsPollData
            {
                Questions = _gameObjectQuestionsContainer.GetAllFrom<QuestionData>(),
                MatrixResults = _gameObjectMatrixResultsContainer.GetAllFrom<MatrixResultData>(),
                Results = _results
            };
        }
        
        /// <summary>
        /// Builds the data on first access if Awake has not already.
        /// </summary>
        MatrixQuestionsPollData Data
        {
            get
            {
                if (_data == null)
                {
                    InitData();
                }

                return _data;
            }
        }
    }
}
