/*
 * Offers a final test to the current user a set delay after its game starts running. It checks the
 * user's server data. If that data belongs to a different activity or holds no results yet, a
 * confirmation popup appears, and accepting it starts the final poll with the questions in
 * shuffled order. Questions are collected from the container's hierarchy once, in Awake or on
 * first access, and the same shuffled order is kept for later runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static CyveVik.App.Screens.Common.Popups.BasicPopups;
using CyveVik.Core.Model.Models.Users;
using CyveVik.Gamification.Entities.Game;
using CyveVik.Gamification.Model.Data;
using CyveVik.Gamification.Model.Utils;
using CyveVik.Gamification.Modules.Polls.Model.Data.Misc;
using PrinoNo.CoreLib.Patterns.DataHolder;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.Gamification.Modules.Polls.Entities
{
    public class FinalPollGameEntity : WithoutSettingsGameEntity
    {
        [SerializeField] GameObject _gameObjectQuestionsContainer;

        /// <summary>
        /// Seconds between the game entering the running state and the check.
        /// </summary>
        [SerializeField] float _delay = 10f;

        [SerializeField] string _textConfirmPopup = "Бажаєте пройти зараз фінальний тест?";

        List<QuestionData> _questions;

        /// <summary>
        /// Lazy access builds the list if it is read before Awake has done so.
        /// </summary>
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

            // The check runs _delay seconds later rather than at the start.
            CoroutinesUtil.CallAfter(_delay, this, StartPollIfNeed);
        }

        void Awake()
        {
            if (_questions == null)
            {
                InitData();
            }
        }

        void InitData()
        {
            _questions = new List<QuestionData>();
            // Inserts each question at a random index from 0 up to the current count minus one (0
            // for the first), giving a random order. For example, A then B gives [B, A], and C
            // then lands at index 0 or 1.
            _gameObjectQuestionsContainer.GetAllFrom<QuestionData>().ForEach(i => _questions.Insert(UnityEngine.Random.Range(0, _questions.Count), i));
        }

        void StartPollIfNeed()
        {
            long lastActivityId = GamesUtil.GetLastActivityId(GameId);
            UniversalServerUserData userData = UsersModel.GetOrInitServer<UniversalServerUserData>(UsersModel.CurrentUserId);
            // An empty FloatArray for the current activity counts as not yet taken; a different
            // LastActivityId means the stored result is from another run.
            if (userData.Data.LastActivityId != lastActivityId || userData.Data.FloatArray.Length == 0)
            {
                // Questions is read only when the user confirms.
                Confirm.ShowWith(_textConfirmPopup, () =>
                    PollsModule.StartFinalPoll(new QuestionsPollData
                    {
                        Questions = Questions,
                        LastActivityId = lastActivityId,
                        CanSelectMany = false,
                        IsForTeam = false,
                        PlayerRoleCaptain = 0
                    }));
            }
        }
    }
}
