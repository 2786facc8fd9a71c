/*
 * Starts a table poll when its game enters the running state. Questions come from the container's
 * hierarchy without the shuffling FinalPollGameEntity applies, gathered once in Awake or on first
 * access. The multi-select flag and question time limit are read from the server-shared settings
 * at each start. Together with the activity id, team flag and captain role, they are handed to
 * PollsModule, and TableVisualizerItem ranks the players of this game's run.
 */
using System.Collections.Generic;
using UnityEngine;
using CyveVik.Core.Model.Common.EnumAttributes;
using CyveVik.Core.Model.Models.EventShared;
using CyveVik.Gamification.Entities.Game;
using CyveVik.Gamification.Modules.Polls.Model.Data.Misc;
using CyveVik.Gamification.Modules.Polls.Model.Data.Settings;
using CyveVik.Gamification.Model.Utils;
using PrinoNo.CoreLib.Patterns.DataHolder;

namespace CyveVik.Gamification.Modules.Polls.Entities
{
    public class TablePollGameEntity : ServerSharedSettingsGameEntity<TablePollSettingsData>
    {
        [SerializeField] GameObject _gameObjectQuestionsContainer;

        [PlayerRole.PlayerRoleEnum]
        [SerializeField] int _playerRoleCaptain;
        [SerializeField] bool _isForTeam;

        List<QuestionData> _questions;

        List<QuestionData> Questions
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

        protected override void StartGameRunning()
        {
            base.StartGameRunning();

            TablePollSettingsData settings = EventSharedModel.GetOrInitServer<TablePollSettingsData>(SettingsDataId);
            long lastActivityId = GamesUtil.GetLastActivityId(GameId);

            // The same Questions list is handed over on every start.
            PollsModule.HandleTablePollStarted(new QuestionsPollData
            {
                Questions = Questions,
                LastActivityId = lastActivityId,
                CanSelectMany = settings.CanSelectMany,
                IsForTeam = _isForTeam,
                PlayerRoleCaptain = _playerRoleCaptain,
                QuestionTimeLimit = settings.QuestionTimeLimit
            });
        }

        protected override void Awake()
        {
            // Base Awake runs first, then the questions are collected.
            base.Awake();

            if (_questions == null)
            {
                InitData();
            }
        }

        void InitData()
        {
            _questions = _gameObjectQuestionsContainer.GetAllFrom<QuestionData>();
        }
    }
}
