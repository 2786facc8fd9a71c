/*
 * Runs a single-choice question sequence with nothing sent. It shows a result text chosen by
 * matching the first answer of each question against the matrix patterns.
 */
using UnityEngine;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.Gamification.Modules.Polls.Subviews
{
	public class MatrixPollPopupSubview : BaseQuestionsPopupSubview
	{
		private Model.Data.Misc.MatrixQuestionsPollData _data;
		
		protected override bool ToShowResult => true;
		protected override bool ToSendResult => false;

		public void StartWith(Model.Data.Misc.MatrixQuestionsPollData data)
		{
			_data = data;
			BaseStart(data);
		}

		protected override void ShowResult()
		{
			base.ShowResult();

			var answers = AnswersCollection.ConvertAll(a => a.Answers[0]);
			// The first pattern whose overlapping prefix matches wins; if none matches, a random
			// entry is used.
			var result = _data.MatrixResults.Find(m => m.IsSuitable(answers));
			result ??= RandomUtil.GetRandomFrom(_data.MatrixResults);
			// The modulo wraps out-of-range indices: _resultIndex 5 with 3 results selects index
			// 2.
			var resultIndex = result._resultIndex % _data.Results.Count;
			_textResult.ChangeId(_data.Results[resultIndex]);
		}
	}
}
