/*
 * Runs a question contest one page at a time. StartWith resets the score and timer, then shows the
 * first question. Each answer click scores the current question and then advances to the next one.
 * Pages are built by instantiating the question's prefabs into _pageContainer after destroying the
 * previous page. After the last question, the elapsed time and score are sent to the server and
 * displayed, and the finish button hides the subview.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.Activities.Components.Providers;
using CyveVik.App.Screens.Common;
using CyveVik.Activities.Model;
using CyveVik.Activities.Modules.Questions.Components;
using CyveVik.Activities.Modules.Questions.Model.Data;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Modules.Localization.Components.Localizers;
using CyveVik.Core.Systems.Communication;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.Activities.Modules.Questions.Subviews
{
	public class ContestTopSubview : BaseTopSubview
	{
		[SerializeField] private ActivityIdProvider _activityIdProvider = null;

		[SerializeField] private Transform _pageContainer = null;
		[SerializeField] private GameObject _gameObjectResult = null;
		[SerializeField] private BaseTextLocalizer _textResult = null;
		[SerializeField] private BaseTextLocalizer _textTime = null;
		[SerializeField] private Button _buttonFinish = null;

		/// <summary>
		/// Instances for the page on screen. ClearPage destroys them and sets these fields to null.
		/// </summary>
		private GameObject _gameObjectQuestion;
		private GameObject _gameObjectAnswersContainer;

		private List<QuestionData> _questions;
		private int _questionIndex;
		private float _totalScore;
		private float _startTime;


		public void StartWith(List<QuestionData> questions)
		{
			// Uses real time since startup, so the contest timing ignores Time.timeScale.
			_startTime = Time.realtimeSinceStartup;

			_questions = questions;
			_totalScore = 0;

			_gameObjectResult.SetActive(false);

			gameObject.SetActive(true);

			// Requires at least one question, because GoQuestion reads index 0 directly.
			GoQuestion(0);
		}

		protected override void OnEnable()
		{
			base.OnEnable();

			_buttonFinish.onClick.AddListener(FinishHandler);
		}

		protected override void OnDisable()
		{
			base.OnDisable();

			_buttonFinish.onClick.RemoveListener(FinishHandler);
		}

		private void GoQuestion(int index)
		{
			_questionIndex = index;

			// Clearing first keeps only one question page in the container at a time.
			ClearPage();
			FillPage(_questions[index]);
		}

		private void ClearPage()
		{
			GameObjectUtil.DestroyAndSetNull(ref _gameObjectQuestion);
			GameObjectUtil.DestroyAndSetNull(ref _gameObjectAnswersContainer);
		}

		private void FillPage(QuestionData question)
		{
			_gameObjectQuestion = Instantiate(question._questionPrefab, _pageContainer);
			_gameObjectAnswersContainer = Instantiate(question._answersContainerPrefab, _pageContainer);

			_gameObjectQuestion.GetComponent<ContentItem>().Set(question._question);

			var parent = _gameObjectAnswersContainer.transform;
			for (var i = 0; i < question._answers.Count; i++)
			{
				var answer = question._answers[i];
				// Each answer gets its own index i, which AnswerHandler receives to know which
				// choice was picked.
				Instantiate(question._answerPrefab, parent)
					.GetComponent<AnswerContentItem>()
					.Set(answer, i, AnswerHandler);
			}
		}

		private void AnswerHandler(int answerIndex)
		{
			UpdateScore(answerIndex);
			// Scoring must happen before advancing, because UpdateScore reads the current
			// _questionIndex.
			GoNextQuestionOrResults();
		}

		private void UpdateScore(int answerIndex)
		{
			var question = _questions[_questionIndex];
			if (question._rightIndex == answerIndex)
			{
				_totalScore += question._score;
			}
		}

		private void GoNextQuestionOrResults()
		{
			// With three questions, indexes 0 and 1 move to the next question, and index 2 moves
			// to the results.
			if (_questionIndex < _questions.Count - 1)
			{
				GoQuestion(_questionIndex + 1);
				return;
			}

			ClearPage();
			GoResults();

		}

		private void GoResults()
		{
			var time = Time.realtimeSinceStartup - _startTime;

			// Stores this activity's start id in the current universal session before sending that
			// session through CommunicationSystem.
			UsersModel.CurrentUniversalSession.Data.ActivityStartId = _activityIdProvider.ActivityStartId;

			CommunicationSystem.SendSessionUser(UsersModel.CurrentUniversalSession, _activityIdProvider.ActivityId, true, true);

			// The elapsed seconds are passed with a third argument of 1, and the total score with
			// 0.
			ScoreboardModel.SetVisualScore(_activityIdProvider.ActivityId, time, 1);
			ScoreboardModel.SetVisualScore(_activityIdProvider.ActivityId, _totalScore, 0);

			// Invariant culture keeps a dot as the decimal separator on every device locale, for
			// example 2.5 for two and a half points.
			_textResult.ChangeId(_totalScore.ToString(CultureInfo.InvariantCulture));
			_textTime.ChangeId(StringUtil.GetTimeMmSs(time));

			_gameObjectResult.SetActive(true);
		}

		private void FinishHandler()
		{
			Hide();
		}
	}
}
