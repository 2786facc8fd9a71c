/*
 * Picks a result text for a questions poll by matching the player's answers against configured
 * answer patterns; the result is shown but not sent.
 */
using System.Collections.Generic;
using CyveVik.Activities.Modules.Polls.Model.Data.Common;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.Activities.Modules.Polls.Subviews
{
    public class MatrixPollPopupSubview : BaseQuestionsPopupSubview
    {
        private MatrixQuestionsPollData _data;
    
        protected override bool ToShowResult => true;

        protected override bool ToSendResult => false;
        
        public void StartWith(MatrixQuestionsPollData data)
        {
            _data = data;
            BaseStart(data);
        }
        
        protected override void ShowResult()
        {
            base.ShowResult();

            // Takes one answer per question, so each answer set must hold at least one entry.
            List<int> answers = AnswersCollection.ConvertAll(a => a.Answers[0]);

            // The first matching pattern wins; if none matches, a random pattern is used instead.
            MatrixResultData matrixResultData = _data.MatrixResults.Find(m => m.IsSuitable(answers));
            
            matrixResultData ??= _data.MatrixResults.GetRandomFrom();

            // The index wraps around Results: _resultIndex 5 with 3 results picks entry 2.
            _textResult.ChangeId(_data.Results[matrixResultData._resultIndex % _data.Results.Count]);
        }
    }
}
