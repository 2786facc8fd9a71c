/*
 * Offers the local player a final test some seconds after the activity starts, unless they already
 * have results for this run. The question components found under a container are collected once,
 * in shuffled order. If the player accepts the confirm popup, they are passed to the polls module
 * as a single-player, single-choice poll.
 */
using System.Collections.Generic;
using UnityEngine;
using CyveVik.Activities.Entities.Activity;
using CyveVik.Activities.Model.Utils;
using CyveVik.Activities.Modules.Polls.Model.Data.Common;
using static CyveVik.App.Screens.Common.Popups.BasicPopups;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Model.Users.EnumAttributes;
using CyveVik.Libs.SerializationLib.Data.Stored.User;
using PrinoNo.CoreLib.Patterns.DataHolder;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.Activities.Modules.Polls.Entities
{
    public class FinalPollActivityEntity : ActivityEntityWithoutSettings
    {
        [SerializeField]
        private GameObject _gameObjectQuestionsContainer;
        [SerializeField]
        private float _delay = 10f;
        [SerializeField]
        private string _textConfirmPopup = "Бажаєте пройти зараз фінальний тест?";

        /// <summary>
        /// Built once per component by InitData, either in Awake or on first access through
        /// Questions.
        /// </summary>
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
            // The offer is made only after _delay seconds, 10 by default.
            CoroutinesUtil.CallAfter(_delay, this, StartPollIfNeed);
        }

        private void Awake()
        {
            if (_questions == null)
            {
                InitData();
            }
        }

        private void InitData()
        {
            _questions = new List<QuestionData>();
            // Shuffles by inserting each question at a random position. Random.Range with integers
            // excludes its upper bound, so Count + 1 also allows appending at the end. The order
            // is drawn once, so later runs on this component reuse it.
            _gameObjectQuestionsContainer.GetAllFrom<QuestionData>().ForEach(i => 
                _questions.Insert(Random.Range(0, _questions.Count + 1), i));
        }

        private void StartPollIfNeed()
        {
            var activityStartId = ActivitiesUtil.GetActivityStartId(ActivityId);
            var playerId = UsersModel.CurrentUserId;
            var userData = UsersModel.GetOrInitServer<UniversalServerUserData>(playerId);
            // The offer goes ahead when the stored server data belongs to another run, or when its
            // FloatArray is still empty.
            var couldBeStartedFirstTime = userData.Data.ActivityStartId != activityStartId || 
                                          userData.Data.FloatArray.Length == 0;
            if (!couldBeStartedFirstTime)
            {
                return;
            }

            Confirm.Show(_textConfirmPopup, () =>
            {
                // Built only when the player confirms. Multi-select, team mode and the captain
                // role are all switched off for the final poll.
                var data = new QuestionsPollData
                {
                    Questions = Questions,
                    ActivityStartId = activityStartId,
                    CanSelectMany = false,
                    IsForTeam = false,
                    PlayerRoleCaptain = 0
                };

                PollsModule.StartFinalPoll(data);
            });
        }
    }
}
