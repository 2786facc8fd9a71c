/*
 * Starts a diagram poll when its game enters the running state. It reads the current server-shared
 * settings and wraps the configured question and answers into a single QuestionData. PollsModule
 * then receives a poll description with the game's last activity id, the multi-select flag and
 * time limit, and the team and captain options set in the inspector.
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
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.Gamification.Modules.Polls.Entities
{
    public class DiagramPollGameEntity : ServerSharedSettingsGameEntity<DiagramPollSettingsData>
    {
        [PlayerRole.PlayerRoleEnum]
        [SerializeField] int _playerRoleCaptain;
        [SerializeField] bool _isForTeam;

        protected override void StartGameRunning()
        {
            base.StartGameRunning();

            DiagramPollSettingsData settings = EventSharedModel.GetOrInitServer<DiagramPollSettingsData>(SettingsDataId);
            // The activity id tags this run, the same id that visualizers match against players'
            // session data.
            long lastActivityId = GamesUtil.GetLastActivityId(GameId);

            // The answers are copied into a new list, so the poll does not hold the settings array
            // itself.
            QuestionData question = new QuestionData {_question = settings.Question, _answers = new List<string>(settings.Answers)};

            PollsModule.HandleDiagramPollStarted(new QuestionsPollData
            {
                Questions = new List<QuestionData> {question},
                LastActivityId = lastActivityId,
                CanSelectMany = settings.CanSelectMany,
                IsForTeam = _isForTeam,
                PlayerRoleCaptain = _playerRoleCaptain,
                QuestionTimeLimit = settings.QuestionTimeLimit
            });
        }
    }
}
