/*
 * A final quiz that counts how many times the user started it and reports the score with badge
 * details to the user's server data. StartWith loads that data, runs the shared question setup and
 * immediately sends an incremented start counter. When the quiz ends, SendResult keeps the counter
 * in IntArray. It adds the score and the elapsed seconds to FloatArray, and the email and badge
 * name, position and company to StringArray.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using CyveVik.Core.Model.Common.Enumerations;
using CyveVik.Core.Model.Models.EventShared;
using CyveVik.Core.Modules.Loggers.Services;
using CyveVik.Core.Modules.Sounds.Services;
using CyveVik.Core.Services.Api;
using CyveVik.Core.Services.Scenes;
using CyveVik.Core.Systems.Communication;
using CyveVik.Gamification.Model.Data;
using CyveVik.Gamification.Modules.Polls.Components.Items.Misc;
using CyveVik.Gamification.Modules.Polls.Components.Items.Questions;
using CyveVik.Gamification.Modules.Polls.Model.Data.Misc;
using PrinoNo.CoreLib.Patterns.Pool;
using PrinoNo.CoreLib.Utils.Unity;
using Random = UnityEngine.Random;

namespace CyveVik.Gamification.Modules.Polls.Subviews
{
	public class FinalPollPopupSubview : BaseQuestionsPopupSubview
	{
		[SerializeField]
		private string _result = "Вітаємо! Ваш результат:\n<color=#FF8A00><size=150><b>{0}</b></size></color>";
		private UniversalServerUserData _userData;
		
		protected override bool ToShowResult => true;
		protected override bool ToSendResult => true;

		public void StartWith(QuestionsPollData questionsPollData)
		{
			// Loaded before SendUserStartFinalTest, which reads and changes it.
			_userData = Core.Model.Models.Users.UsersModel.GetOrInitServer<UniversalServerUserData>(Core.Model.Models.Users.UsersModel.CurrentUserId); 
			BaseStart(questionsPollData);
			SendUserStartFinalTest();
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
			// Keeps the start counter, or 0 when IntArray is null; a counter of 2 gives IntArray
			// [2].
			int value = _userData.Data.IntArray?[0] ?? 0;
			_userData.Data.IntArray = new[] { value };
			// Holds [score, seconds since StartTime].
			_userData.Data.FloatArray = new[] { ResultScore, Time.realtimeSinceStartup - StartTime };
			_userData.Data.StringArray = new[] { EventSharedModel.StartEventObject._userEmail, Core.Model.Models.Users.UsersModel.CurrentBadge.Name, Core.Model.Models.Users.UsersModel.CurrentBadge.Position, Core.Model.Models.Users.UsersModel.CurrentBadge.Company };
			CommunicationSystem.SendServerUser(_userData);
		}
		
		private void SendUserStartFinalTest()
		{
			// A different activity id replaces the data with a one-slot counter. The first start
			// then sends a count of 1, and each later start of the same activity adds one.
			if (_userData.Data.LastActivityId != LastActivityId)
			{
				_userData.Data = new Core.Model.Common.Data.Firestore.Misc.UniversalFirestoreData
				{
					IntArray = new int[1],
					LastActivityId = LastActivityId,
				};
			}

			_userData.Data.IntArray[0]++;
			CommunicationSystem.SendServerUser(_userData);
		}
	}
}
