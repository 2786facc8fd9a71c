/*
 * When a table poll run starts, sends the question components found under a container, this run's
 * start id and the table settings to the polls module. The questions are gathered once, in Awake
 * or on first access. Unlike the final poll, they keep the order in which they are found. The
 * multi-select flag and time limit come from the server settings; team mode and the captain role
 * come from the inspector.
 */
using System.Collections.Generic;
using UnityEngine;
using CyveVik.Activities.Entities.Activity;
using CyveVik.Activities.Model.Utils;
using CyveVik.Activities.Modules.Polls.Model.Data.Common;
using CyveVik.Activities.Modules.Polls.Model.Data.Settings;
using CyveVik.Core.Model.Users.EnumAttributes;
using PrinoNo.CoreLib.Patterns.DataHolder;

namespace CyveVik.Activities.Modules.Polls.Entities
{ 
    public class TablePollActivityEntity : ActivityEntityWithSettings<TablePollSettingsData>
    {
        [SerializeField]
        private GameObject _gameObjectQuestionsContainer;
        [PlayerRoleEnum]
        [SerializeField]
        private int _playerRoleCaptain;
        [SerializeField]
        private bool _isForTeam;

        private List<QuestionData> _questions;

        private List<QuestionData> Questions
        {
            get
            {
                if (_questions == null)
                {
                    InitData();   
                }
            
                return _questions;
            }
        }

        protected override void StartActivityRunning()
        {
            base.StartActivityRunning();
            
            var activityStartId = ActivitiesUtil.GetActivityStartId(ActivityId);
            var questionsPollData = new QuestionsPollData
            {
                Questions = Questions,
                ActivityStartId = activityStartId,
                CanSelectMany = Settings.CanSelectMany,
                IsForTeam = _isForTeam,
                PlayerRoleCaptain = _playerRoleCaptain,
                QuestionTimeLimit = Settings.QuestionTimeLimit
            };

            PollsModule.HandleTablePollStarted(questionsPollData);
        }

        protected override void Awake()
        {
            // The base Awake runs before the questions are gathered.
            base.Awake();
            
            if (_questions == null)
            {
                InitData();
            }
        }

        private void InitData()
        {
            // The list is built once per component and reused for every later run.
            _questions = _gameObjectQuestionsContainer.GetAllFrom<QuestionData>();
        }
    }
}
