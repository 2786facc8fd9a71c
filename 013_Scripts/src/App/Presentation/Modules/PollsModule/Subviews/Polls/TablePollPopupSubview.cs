/*
 * Runs a scored question sequence, shows the score and stores it in the user's session data. The
 * stored data holds the activity id, the score and the elapsed seconds.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using CyveVik.Core.Model.Common.Enumerations;
using CyveVik.Core.Modules.Loggers.Services;
using CyveVik.Core.Modules.Sounds.Services;
using CyveVik.Core.Services.Api;
using CyveVik.Core.Services.Scenes;
using CyveVik.Core.Systems.Communication;
using CyveVik.Gamification.Model.Data;
using CyveVik.Gamification.Modules.Polls.Model.Data.Misc;

namespace CyveVik.Gamification.Modules.Polls.Subviews
{
	public class TablePollPopupSubview : BaseQuestionsPopupSubview
	{
		[SerializeField]
		private string _result = "Вітаємо! Ваш результат:\n<color=#FF8A00><size=150><b>{0}</b></size></color>";
		
		protected override bool ToShowResult => true;
		protected override bool ToSendResult => true;

		public void StartWith(QuestionsPollData questionsPollData)
		{
			BaseStart(questionsPollData);
		}

		protected override void ShowResult()
		{
			base.ShowResult();
			// ResultScore fills the {0} slot of the result template.
			_textResult.ChangeId(_result, ResultScore);
		}

		protected override void SendResult()
		{
			base.SendResult();
			// Tags the stored result with the activity it belongs to.
			SessionUserData.Data.LastActivityId = LastActivityId;
			// Holds [score, seconds elapsed since StartTime].
			SessionUserData.Data.FloatArray = new[] { ResultScore, Time.realtimeSinceStartup - StartTime };
			CommunicationSystem.SendSessionUser(SessionUserData);
		}
	}
}
