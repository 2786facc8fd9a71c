/*
 * Base popup that walks the user through a list of questions, records the chosen answer indexes
 * for each question and scores them at the end. BaseStart fills in the poll state and role flags,
 * then activates the object, and its OnEnable opens the first question. Answer buttons, the send
 * button and the timeout all pass through HandleAnswers, which moves on to the next question or to
 * Finish. In a team poll the captain drives progress and broadcasts question changes, toggle
 * states and the final answers as hidden chat data. The other team members mirror those messages
 * through registered handlers. Subclasses decide whether the result is shown and whether it is
 * sent.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.App.Screens.Common;
using static CyveVik.App.Screens.Common.Popups.BasicPopups;
using CyveVik.Core.Modules.Localization.Components.Localizers;
using CyveVik.Core.Model.Models.Users;
using CyveVik.Core.Services.Chat;
using CyveVik.Gamification.Model.Data;
using CyveVik.Gamification.Modules.Polls.Components.Items.Misc;
using CyveVik.Gamification.Modules.Polls.Model.Data.Misc;
using CyveVik.Gamification.Modules.Polls.Model.Data.Volatile;
using CyveVik.Gamification.Modules.Polls.Utils;
using PrinoNo.CoreLib.Patterns.Pool;

namespace CyveVik.Gamification.Modules.Polls.Subviews
{
    public abstract class BaseQuestionsPopupSubview : BasePopupSubview
    {
        /// <summary>
        /// Holds one entry per answered question, in question order; CalculateResult pairs entry i
        /// with question i.
        /// </summary>
        protected readonly List<AnswersFirestoreData> AnswersCollection = new List<AnswersFirestoreData>();

        [SerializeField]
        protected Transform _transformItemsContainer;
        [SerializeField]
        protected TextMeshProLocalizer _textQuestion;
        [SerializeField]
        protected TextMeshProLocalizer _textResult;
        [SerializeField]
        protected TMP_Text _textTime;
        [SerializeField]
        protected Button _buttonFinish;
        [SerializeField]
        protected Button _buttonSend;

        [SerializeField]
        protected TextAnswerItem _itemPrefab;

        [SerializeField]
        protected string _aboutCaptain = "Остаточну відповідь надає капітан команди";

        private readonly Pool<TextAnswerItem> _pool = new Pool<TextAnswerItem>();
        private readonly List<TextAnswerItem> _items = new List<TextAnswerItem>();

        private QuestionsPollData _pollData;

        /// <summary>
        /// Set once in BaseStart from the captain role and the poll's team setting; these flags
        /// decide who may answer, who broadcasts and who listens.
        /// </summary>
        private bool _isCaptain;
        private bool _isCaptainOrNotForTeam;
        private bool _isCaptainAndTeam;
        private bool _isTeamButNotCaptain;

        private int _currentQuestionIndex;
        private QuestionData _currentQuestion;

        /// <summary>
        /// Real time at which the current question opened; the countdown in Update is measured from
        /// it.
        /// </summary>
        private float _lastQuestionTime;

        /// <summary>
        /// Set by Finish so the countdown stops and cannot trigger another advance after the last
        /// question.
        /// </summary>
        private bool _isFinish;

        protected float StartTime { get; private set; }
        protected float ResultScore { get; private set; }
        protected UniversalSessionUserData SessionUserData { get; private set; }
        protected long LastActivityId => _pollData.LastActivityId;

        protected abstract bool ToShowResult { get; }
        protected abstract bool ToSendResult { get; }

        protected void BaseStart(QuestionsPollData questionsPollData)
        {
            _isFinish = false;

            _pollData = questionsPollData;
            // The flags must be set before the object is activated, because OnEnable reads them to
            // decide whether to register chat handlers.
            _isCaptain = UsersModel.HasCurrentPlayerRole(_pollData.PlayerRoleCaptain);
            _isCaptainOrNotForTeam = _isCaptain || !_pollData.IsForTeam;
            _isCaptainAndTeam = _isCaptain && _pollData.IsForTeam;
            _isTeamButNotCaptain = _pollData.IsForTeam && !_isCaptain;
            AnswersCollection.Clear();
            StartTime = Time.realtimeSinceStartup;
            if (_buttonFinish != null) _buttonFinish.gameObject.SetActive(false);
            if (_buttonSend != null) _buttonSend.gameObject.SetActive(_pollData.CanSelectMany);
            if (_textResult != null) _textResult.ResetText();
            if (_textTime != null) _textTime.text = string.Empty;
            SessionUserData = UsersModel.GetOrInitSession<UniversalSessionUserData>(UsersModel.CurrentUserId);
            // The popup is activated here only when this poll's activity id is zero or differs
            // from the id stored in the session user data, so a poll whose id was already saved is
            // not opened again.
            if (LastActivityId != SessionUserData.Data.LastActivityId || LastActivityId == 0)
            {
                gameObject.SetActive(true);
            }
        }

        protected override void Awake()
        {
            _pool.Init(_itemPrefab, _transformItemsContainer);
            if (_buttonSend != null) _buttonSend.onClick.AddListener(SendClickHandler);
            if (_buttonFinish != null) _buttonFinish.onClick.AddListener(Hide);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            AddDataHandlersIfNeed();
            // The first question opens without the captain check, so team members without the
            // captain role see it too.
            GoQuestionOrFinish(0, false);
        }

        protected override void Update()
        {
            // The base Update runs only for team members without the captain role.
            if (!_isCaptain && _pollData.IsForTeam)
            {
                base.Update();
            }

            var qTimeLimit = _pollData.QuestionTimeLimit;
            if (_textTime != null && qTimeLimit > 0 && !_isFinish)
            {
                // Remaining seconds for the question, clamped at zero: with a 30 s limit, the
                // question opened at 100 s and the clock at 112 s, this gives 18, shown as 00:18.
                var qTime = Mathf.Max(0, qTimeLimit + _lastQuestionTime - Time.realtimeSinceStartup);
                _textTime.text = TimeSpan.FromSeconds(qTime).ToString(@"mm\:ss");

                // Only the captain or a solo player advances on timeout, while other members wait
                // for the captain's broadcast. Advancing either resets the question time or sets
                // the finish flag, so this fires once per question.
                if (qTime <= 0 && _isCaptainOrNotForTeam)
                {
                    GoNextWithoutAnswers();
                }
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            RemoveDataHandlersIfNeed();
        }

        protected virtual void SendResult()
        {

        }

        protected virtual void ShowResult()
        {
            if (_textQuestion != null) _textQuestion.ResetText();
            if (_buttonSend != null) _buttonSend.gameObject.SetActive(false);
            if (_buttonFinish != null) _buttonFinish.gameObject.SetActive(true);
            if (_textTime != null) _textTime.text = string.Empty;
        }

        private void AddDataHandlersIfNeed()
        {
            if (_isTeamButNotCaptain)
            {
                ChatService.DataEvents.AddHandler<FinishAnswersVolatileData>(FinishVolatileHandler);
                ChatService.DataEvents.AddHandler<GoQuestionVolatileData>(GoQuestionVolatileHandler);
                ChatService.DataEvents.AddHandler<TogglesVolatileData>(TogglesVolatileHandler);
            }
        }

        private void RemoveDataHandlersIfNeed()
        {
            if (_isTeamButNotCaptain)
            {
                ChatService.DataEvents.RemoveHandler<FinishAnswersVolatileData>(FinishVolatileHandler);
                ChatService.DataEvents.RemoveHandler<GoQuestionVolatileData>(GoQuestionVolatileHandler);
                ChatService.DataEvents.RemoveHandler<TogglesVolatileData>(TogglesVolatileHandler);
            }
        }

        private void FinishVolatileHandler(FinishAnswersVolatileData data)
        {
            // Replaces the local answers with the captain's, so the member's score is computed
            // from the team answer.
            AnswersCollection.Clear();
            AnswersCollection.AddRange(data.AnswersCollection);
            Finish();
        }

        private void GoQuestionVolatileHandler(GoQuestionVolatileData data)
        {
            GoQuestion(data.QuestionIndex);
        }

        private void TogglesVolatileHandler(TogglesVolatileData data)
        {
            // A toggle update for a different question first opens that question, so the items
            // match the incoming values.
            if (data.QuestionIndex != _currentQuestionIndex)
            {
                GoQuestion(data.QuestionIndex);
            }

            // Only as many values as both lists have are applied, so any extra entries on the
            // longer side are ignored.
            var count = Mathf.Min(_items.Count, data.ToggleValues.Length);
            for (var i = 0; i < count; i++)
            {
                var item = _items[i];
                var state = data.ToggleValues[i];
                item.SetToggleState(state);
            }
        }

        private void GoNextWithoutAnswers()
        {
            // Calling with no arguments records an empty answer array, which scores zero for this
            // question.
            HandleAnswers();
        }

        private void GoQuestionOrFinish(int index, bool checkForCaptain)
        {
            // Team members without the captain role get the _aboutCaptain message and stay on the
            // current question.
            if (checkForCaptain && !_isCaptainOrNotForTeam)
            {
                Message.ShowWith(_aboutCaptain, "Ok");
                return;
            }
            // An index past the last question ends the poll; this also covers a poll with no
            // questions when it first opens.
            if (index < _pollData.Questions.Count)
            {
                GoQuestion(index);
            }
            else
            {
                Finish();
            }
        }

        private void GoQuestion(int index)
        {
            _lastQuestionTime = Time.realtimeSinceStartup;
            _currentQuestionIndex = index;
            _currentQuestion = _pollData.Questions[_currentQuestionIndex];
            _textQuestion.ChangeId(_currentQuestion._question);
            var answers = _currentQuestion._answers;
            var toggle = _pollData.CanSelectMany;
            var canToggle = _isCaptainOrNotForTeam;
            PollsSubviewUtil.RecreateItems(_items, _pool, answers, toggle, canToggle, ButtonHandler, ToggleHandler);

            // The captain broadcasts the index so that each teammate's GoQuestionVolatileHandler
            // opens the same question.
            SendGoQuestionVolatileIfNeed();
        }

        private void ButtonHandler(int answerIndex)
        {
            HandleAnswers(answerIndex);
        }

        private void ToggleHandler()
        {
            if (_isCaptainAndTeam)
            {
                SendTogglesVolatile();
            }
        }

        private void SendGoQuestionVolatileIfNeed()
        {
            if (_isCaptainAndTeam)
            {
                SendGoQuestionVolatile();
            }
        }

        private void SendClickHandler()
        {
            // Collects the indexes of all switched-on items as one multi-select answer.
            var answerIndexes = _items.FindAll(i => i.IsOn).ConvertAll(i => i.Index);
            HandleAnswers(answerIndexes.ToArray());
        }

        private void HandleAnswers(params int[] answers)
        {
            AnswersCollection.Add(new AnswersFirestoreData
            {
                Answers = answers
            });
            // Runs with the captain check, so only the captain or a solo player moves on.
            GoQuestionOrFinish(_currentQuestionIndex + 1, true);
        }

        private void Finish()
        {
            _isFinish = true;
            // Items go back to the pool before scoring, so the answer list is gone whether the
            // result is then shown or the popup hides.
            PoolUtil.DeactivateAndClear(_items, _pool);

            ResultScore = CalculateResult();
            SendResultIfNeed();
            ShowResultOrHide();
            // Teammates receive the final answers last, after local sending and display.
            SendVolatileFinishIfNeed();
        }

        private void SendResultIfNeed()
        {
            if (ToSendResult)
            {
                SendResult();
            }
        }

        private void ShowResultOrHide()
        {
            if (ToShowResult)
            {
                ShowResult();
            }
            else
            {
                Hide();
            }
        }

        private void SendVolatileFinishIfNeed()
        {
            if (_isCaptainAndTeam)
            {
                SendVolatileFinish();
            }
        }

        private float CalculateResult()
        {
            var result = 0f;
            var questions = _pollData.Questions;
            // Using the smaller count skips questions without a recorded answer and ignores any
            // extra answers.
            var count = Mathf.Min(questions.Count, AnswersCollection.Count);
            for (int i = 0; i < count; i++)
            {
                var question = questions[i];
                var score = question._score;
                var rightAnswers = question._rightAnswers;
                var answers = AnswersCollection[i].Answers;
                // Worked example: with score 2, right answers {1, 3} and chosen {1, 2, 3}, there
                // are two right and one wrong, adding max(0, 2 - 1) * 2 = 2. Choosing only {2}
                // adds 0, because the difference is never allowed below zero.
                var rightAnswerCount = Array.FindAll(answers, rightAnswers.Contains).Length;
                var wrongAnswerCount = answers.Length - rightAnswerCount;
                result += Mathf.Max(0, rightAnswerCount - wrongAnswerCount) * score;
            }

            return result;
        }

        private void SendTogglesVolatile()
        {
            // Sends each item's on state in item order, which matches the answer indexes, together
            // with the question index.
            var toggles = _items.ConvertAll(i => i.IsOn).ToArray();

            var data = new TogglesVolatileData
            {
                QuestionIndex = _currentQuestionIndex,
                ToggleValues = toggles
            };

            ChatService.SendHiddenPublic(data, true, true);
        }

        private void SendGoQuestionVolatile()
        {
            var data = new GoQuestionVolatileData
            {
                QuestionIndex = _currentQuestionIndex
            };

            ChatService.SendHiddenPublic(data, true, true);
        }

        private void SendVolatileFinish()
        {
            var data = new FinishAnswersVolatileData
            {
                AnswersCollection = AnswersCollection
            };

            ChatService.SendHiddenPublic(data, true, true);
        }
    }
}
