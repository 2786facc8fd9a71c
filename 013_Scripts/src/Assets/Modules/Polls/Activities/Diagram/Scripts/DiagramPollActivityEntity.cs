/*
 * When a diagram poll run starts, packs the settings' single question and its answers into poll
 * data for this run and hands that data to the polls module.
 */
using System.Collections.Generic;
using UnityEngine;
using CyveVik.Activities.Entities.Activity;
using CyveVik.Activities.Model.Utils;
using CyveVik.Activities.Modules.Polls.Model.Data.Common;
using CyveVik.Activities.Modules.Polls.Model.Data.Settings;
using CyveVik.Core.Model.Users.EnumAttributes;

namespace CyveVik.Activities.Modules.Polls.Entities
{
    public class DiagramPollActivityEntity : ActivityEntityWithSettings<DiagramPollSettingsData>
    {
        [PlayerRoleEnum]
        [SerializeField]
        private int _playerRoleCaptain;
        [SerializeField]
        private bool _isForTeam;
   

        /// <summary>
        /// base.StartActivityRunning runs before anything else here. The start id marks this run,
        /// so that answers from earlier runs can be told apart later.
        /// </summary>
        protected override void StartActivityRunning()
        {
            base.StartActivityRunning();
            var activityStartId = ActivitiesUtil.GetActivityStartId(ActivityId);
            // The answers are copied into a new list, so the poll data does not share a collection
            // with Settings.
            var questionData = new QuestionData
            {
                _question = Settings.Question,
                _answers = new List<string>(Settings.Answers)
            };
            // The multi-select flag and time limit come from the server settings. The team flag
            // and captain role come from the inspector.
            var questionsPollData = new QuestionsPollData
            {
                Questions = new List<QuestionData>{questionData},
                ActivityStartId = activityStartId,
                CanSelectMany = Settings.CanSelectMany,
                IsForTeam = _isForTeam,
                PlayerRoleCaptain = _playerRoleCaptain,
                QuestionTimeLimit = Settings.QuestionTimeLimit
            };

            PollsModule.HandleDiagramPollStarted(questionsPollData);
        }
    }
}
