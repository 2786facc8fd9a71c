/*
 * Runs a multiple-choice question poll inside a popup. BaseStart captures the poll data and the
 * player's role, and enabling the object walks through the questions, appending each answer to
 * AnswersCollection. After the last question the score is calculated, and subclasses decide
 * through ToSendResult and ToShowResult whether to send it and whether to show a result screen. In
 * team polls only the captain answers: the captain broadcasts the current question, the toggle
 * states and the final answers as hidden chat messages, and other team members apply those
 * messages instead of answering. Solo players and captains also advance automatically when a
 * question's time limit runs out.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.Activities.Modules.Polls.Components.Items.Common;
using CyveVik.Activities.Modules.Polls.Model.Data.Common;
using CyveVik.Activities.Modules.Polls.Model.Data.Volatile;
using CyveVik.Activities.Modules.Polls.Utils;
using CyveVik.App.Screens.Common;
using CyveVik.App.Screens.Common.Popups;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Modules.Localization.Components.Localizers;
using CyveVik.Core.Services.Chat;
using CyveVik.Libs.SerializationLib.Data.Stored.User;
using PrinoNo.CoreLib.Patterns.Pool;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;

namespace CyveVik.Activities.Modules.Polls.Subviews
{
    public abstract class BaseQuestionsPopupSubview : BasePopupSubview
    {
        /// <summary>
        /// One entry per question in order, so entry i holds the chosen answer indexes for
        /// Questions[i]; a timed-out question adds an empty array.
        /// </summary>
        protected readonly List<AnswersFirestoreData> AnswersCollection = new List<AnswersFirestoreData>();
        
        [SerializeField] protected Transform _transformItemsContainer = default;
        [SerializeField] protected TextMeshProLocalizer _textQuestion = default;
        [SerializeField] protected TextMeshProLocalizer _textResult = default;
        [SerializeField] protected TMP_Text _textTime = default;
        [SerializeField] protected Button _buttonFinish = default;
        [SerializeField] protected Button _buttonSend = default;
        [SerializeField] protected TextAnswerItem _itemPrefab = default;
        /// <summary>
        /// Message shown to a team member who is not the captain when they try to answer.
        /// </summary>
        [SerializeField] protected string _aboutCaptain = "Остаточну відповідь надає капітан команди";
        private readonly Pool<TextAnswerItem> _pool = new Pool<TextAnswerItem>();
        private readonly List<TextAnswerItem> _items = new List<TextAnswerItem>();
        
        private QuestionsPollData _pollData = default;
        private bool _isCaptain = default;
        /// <summary>
        /// Role flags set in BaseStart: this one allows answering and the timeout,
        /// _isCaptainAndTeam enables broadcasting, and _isTeamButNotCaptain enables listening for
        /// the captain's messages.
        /// </summary>
        private bool _isCaptainOrNotForTeam = default;
        private bool _isCaptainAndTeam = default;
        private bool _isTeamButNotCaptain = default;
        private int _currentQuestionIndex = default;
        private QuestionData _currentQuestion = default;
        /// <summary>
        /// Realtime when the current question was shown; the countdown in Update is measured from
        /// it.
        /// </summary>
        private float _lastQuestionTime = default;
        private bool _isFinish = default;
        
        protected abstract bool ToShowResult { get; }
        protected abstract bool ToSendResult { get; }

        protected float StartTime { get; private set; } = default;
        protected float ResultScore { get; private set; } = default;
        protected UniversalSessionUserData SessionUserData { get; private set; }
        protected long ActivityStartId => _pollData.ActivityStartId;

        /// <summary>
        /// Must run before the object is enabled, since OnEnable and Update read the poll data and
        /// role flags set here.
        /// </summary>
        protected void BaseStart(QuestionsPollData questionsPollData)
        {
            _isFinish = false;
            _pollData = questionsPollData;
            _isCaptain = UsersModel.HasCurrentPlayerRole(_pollData.PlayerRoleCaptain);
            _isCaptainOrNotForTeam = _isCaptain || !_pollData.IsForTeam;
            _isCaptainAndTeam = _isCaptain && _pollData.IsForTeam;
            _isTeamButNotCaptain = _pollData.IsForTeam && !_isCaptain;
            AnswersCollection.Clear();
            StartTime = Time.realtimeSinceStartup;
            
            if (_buttonFinish != null)
            {
                _buttonFinish.gameObject.SetActive(false);
            }

            if (_buttonSend != null)
            {
                // The send button is only used for multi-select questions; single-select answers
                // are submitted by the answer buttons themselves.
                _buttonSend.gameObject.SetActive(_pollData.CanSelectMany);
            }

            if (_textResult != null)
            {
                _textResult.ResetText();
            }

            if (_textTime != null)
            {
                _textTime.text = string.Empty;
            }
            
            SessionUserData = UsersModel.CurrentUniversalSession;
            
            // Activates the popup only when the poll's id differs from the id stored in the
            // current session data, or is 0; the diagram subclass writes the poll's id into that
            // data when it sends a result.
            if (ActivityStartId != UsersModel.CurrentUniversalSession.Data.ActivityStartId || ActivityStartId == 0)
            {
                gameObject.SetActive(true);
            }
        }
        
        protected override void Awake()
        {
            _pool.Init(_itemPrefab, _transformItemsContainer);

            if (_buttonSend != null)
            {
                _buttonSend.onClick.AddListener(SendClickHandler);
            }
            
            if (_buttonFinish != null)
            {
                // The finish button only appears on the result screen, and it closes the popup.
                _buttonFinish.onClick.AddListener(Hide);
            }
        }
        
        protected override void OnEnable()
        {
            base.OnEnable();
            AddDataHandlersIfNeed();
            
            // Each enable restarts from the first question without the captain check; a poll with
            // no questions finishes at once.
            GoQuestionOrFinish(0, false);
        }

        protected override void Update()
        {
            // Only team members who are not the captain get the base update.
            if (!_isCaptain && _pollData.IsForTeam)
            {
                base.Update();
            }
            
            float limit = _pollData.QuestionTimeLimit;

            if (_textTime != null && limit > 0 && !_isFinish)
            {
                // Remaining seconds of the current question, clamped at 0. For example, a limit of
                // 30 and a question shown at 100 s give 18 at 112 s. A limit of 0 or less turns
                // the timer off.
                float time = Mathf.Max(0, limit + _lastQuestionTime - Time.realtimeSinceStartup);
                _textTime.text = StringUtil.GetTimeMmSs(time);

                // Team members who are not the captain only show the countdown and wait for the
                // captain's messages.
                if (time <= 0 && _isCaptainOrNotForTeam)
                {
                    GoNextWithoutAnswers();
                }
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // Removal uses the same flag as registration, so the handlers stay paired.
            RemoveDataHandlersIfNeed();
        }

        /// <summary>
        /// Called from Finish when ToSendResult is true, after ResultScore is set.
        /// </summary>
        protected virtual void SendResult()
        {
            
        }

        /// <summary>
        /// Turns the popup into a result screen: the question text is cleared, the send button and
        /// timer are hidden, and the finish button is shown.
        /// </summary>
        protected virtual void ShowResult()
        {
            if (_textQuestion != null)
            {
                _textQuestion.ResetText();
            }
            if (_buttonSend != null)
            {
                _buttonSend.gameObject.SetActive(false);
            }
            
            if (_buttonFinish != null)
            {
                _buttonFinish.gameObject.SetActive(true);
            }
            
            if (_textTime != null)
            {
                _textTime.text = string.Empty;
            }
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
            AnswersCollection.Clear();
            // Takes the captain's answers so that this member's score matches the captain's.
            AnswersCollection.AddRange(data.AnswersCollection);
            Finish();
        }

        private void GoQuestionVolatileHandler(GoQuestionVolatileData data)
        {
            GoQuestion(data.QuestionIndex);
        }
        
        private void TogglesVolatileHandler(TogglesVolatileData data)
        {
            // First follows the captain to their question, which rebuilds the items, and only then
            // applies the toggle states.
            if (data.QuestionIndex != _currentQuestionIndex)
            {
                GoQuestion(data.QuestionIndex);
            }

            // Only indexes present on both sides are applied, so a length mismatch is ignored.
            int count = Mathf.Min(_items.Count, data.ToggleValues.Length);
            
            for (int i = 0; i < count; i++)
            {
                _items[i].SetToggleState(data.ToggleValues[i]);
            }
        }

        private void GoNextWithoutAnswers()
        {
            // An empty answer counts as no right and no wrong choices, so it scores 0 for the
            // question.
            HandleAnswers(Array.Empty<int>());
        }
        
        private void GoQuestionOrFinish(int index, bool checkForCaptain)
        {
            // Stops a team member who is not the captain from advancing and shows the captain
            // message instead.
            if (checkForCaptain && !_isCaptainOrNotForTeam)
            {
                BasicPopups.Message.Show(_aboutCaptain, "Ok");
                return;
            }
            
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
            // Restarts the countdown for this question.
            _lastQuestionTime = Time.realtimeSinceStartup;
            _currentQuestionIndex = index;
            _currentQuestion = _pollData.Questions[_currentQuestionIndex];
            _textQuestion.ChangeId(_currentQuestion._question);
            
            List<string> answers = _currentQuestion._answers;
            bool isToggle = _pollData.CanSelectMany;
            bool canToggle = _isCaptainOrNotForTeam;
            // Answer items can only be toggled by players allowed to answer; each item reports its
            // index to ButtonHandler or ToggleHandler.
            PollsSubviewUtil.RecreateItems(_items, _pool, answers, isToggle, canToggle, ButtonHandler, ToggleHandler);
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
            // Indexes of all toggled-on items, in item order; an empty selection is submitted as
            // an empty array.
            List<int> answers = _items.FindAll(i => i.IsOn).ConvertAll(i => i.Index);
            HandleAnswers(answers.ToArray());
        }
        
        private void HandleAnswers(params int[] answers)
        {
            // The answer is recorded for the current question before the advance and its captain
            // check.
            AnswersCollection.Add(new AnswersFirestoreData() { Answers = answers });
            GoQuestionOrFinish(_currentQuestionIndex + 1, true);
        }

        private void Finish()
        {
            // Set first so that Update stops the countdown and cannot trigger another timeout.
            _isFinish = true;
            PoolUtil.DeactivateAndClear(_items, _pool);
            // The score is computed before SendResult and ShowResult so that both can read
            // ResultScore.
            ResultScore = CalculateResult();
            SendResultIfNeed();
            ShowResultOrHide();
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
            float result = 0;
            List<QuestionData> questions = _pollData.Questions;
            // Questions and answers are paired by index; extra entries on either side are ignored.
            int count = Mathf.Min(questions.Count, AnswersCollection.Count);
            for (int i = 0; i < count; i++)
            {
                QuestionData question = questions[i];
                float score = question._score;
                List<int> rightAnswers = question._rightAnswers;
                int[] answers = AnswersCollection[i].Answers;
                int right = Array.FindAll(answers, rightAnswers.Contains).Length;
                int wrong = answers.Length - right;
                // Each wrong choice cancels a right one, with a floor of 0. For example, right
                // answers {1,3} and chosen {1,2,3} give 2 right and 1 wrong, so the question adds
                // 1 × score.
                result += Mathf.Max(0, right - wrong) * score;
            }

            return result;
        }

        private void SendTogglesVolatile()
        {
            bool[] toggleValues = _items.ConvertAll(i => i.IsOn).ToArray();
            // Sends the whole toggle state after any change, so team members simply overwrite
            // theirs.
            ChatService.SendHiddenPublic(new TogglesVolatileData()
            {
                QuestionIndex = _currentQuestionIndex,
                ToggleValues = toggleValues
            });
        }
        
        private void SendGoQuestionVolatile()
        {
            ChatService.SendHiddenPublic(new GoQuestionVolatileData()
            {
                QuestionIndex = _currentQuestionIndex
            });
        }

        private void SendVolatileFinish()
        {
            ChatService.SendHiddenPublic(new FinishAnswersVolatileData()
            {
                AnswersCollection = AnswersCollection
            });
        }
    }
}
