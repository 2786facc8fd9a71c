/*
 * On each matrix poll run, stamps the run's start id onto one cached data object and sends it to
 * the polls module. The object holds the questions and matrix results found under two containers,
 * plus the inspector list of result strings.
 */
using System.Collections.Generic;
using UnityEngine;
using CyveVik.Activities.Entities.Activity;
using CyveVik.Activities.Model.Utils;
using CyveVik.Activities.Modules.Polls.Model.Data.Common;
using PrinoNo.CoreLib.Patterns.DataHolder;

namespace CyveVik.Activities.Modules.Polls.Entities
{
    public sealed class MatrixPollActivityEntity : ActivityEntityWithoutSettings
    {
        [SerializeField]
        private GameObject _gameObjectQuestionsContainer;
        
        [SerializeField]
        private GameObject _gameObjectMatrixResultsContainer;
        
        [SerializeField]
        private List<string> _results = new List<string>();

        private MatrixQuestionsPollData _data;

        protected override void StartActivityRunning()
        {
            base.StartActivityRunning();
            
            // The same cached object is used for every run; only its ActivityStartId is
            // overwritten each time.
            Data.ActivityStartId = ActivitiesUtil.GetActivityStartId(ActivityId);
            PollsModule.StartMatrixPoll(Data);
        }

        private void Awake()
        {
            if (_data == null)
            {
                InitData();   
            }
        }

        /// <summary>
        /// Questions and matrix results are gathered from the child objects of their containers
        /// when the object is built, not on later runs.
        /// </summary>
        private void InitData()
        {
            _data = new MatrixQuestionsPollData
            {
                Questions = _gameObjectQuestionsContainer.GetAllFrom<QuestionData>(),
                MatrixResults = _gameObjectMatrixResultsContainer.GetAllFrom<MatrixResultData>(),
                Results = _results
            };
        }

        private MatrixQuestionsPollData Data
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
