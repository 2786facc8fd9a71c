/*
 * Static hub that stores the registered contest questions and hands them to OnWantActivateContest
 * subscribers.
 */
using System;
using System.Collections.Generic;
using CyveVik.Activities.Modules.Questions.Model.Data;

namespace CyveVik.Activities.Modules.Questions.Model
{
	public static class QuestionsModel
	{
		/// <summary>
		/// The empty default handler keeps the event non-null.
		/// </summary>
		public static event Action<List<QuestionData>> OnWantActivateContest = data => { };

		private static List<QuestionData> _contestQuestions;


		public static void RegisterContest(List<QuestionData> questions)
		{
			_contestQuestions = questions;
		}

		public static void DispatchWantActivateContest()
		{
			// Does nothing until RegisterContest has stored a non-null list.
			DispatchIfCan(_contestQuestions, OnWantActivateContest);
		}

		private static void DispatchIfCan<T>(T data, Action<T> action)
		{
			if (data != null && action != null)
			{
				action.Invoke(data);
			}
		}
	}
}
