/*
 * HUD subview that, while enabled, subscribes its contest subview's StartWith to
 * QuestionsModel.OnWantActivateContest, so a dispatched contest opens that subview.
 */
using UnityEngine;
using CyveVik.Activities.Modules.Questions.Model;
using CyveVik.Activities.Modules.Questions.Model.Data;
using CyveVik.App.Screens.Common;

namespace CyveVik.Activities.Modules.Questions.Subviews
{
	public class QuestionsHudSubview : BaseHudSubview
	{
		[SerializeField] private ContestTopSubview _contestSubview = null;


		protected override void OnEnable()
		{
			base.OnEnable();

			// _contestSubview must be assigned, or this line throws.
			QuestionsModel.OnWantActivateContest += _contestSubview.StartWith;
		}

		protected override void OnDisable()
		{
			base.OnDisable();

			QuestionsModel.OnWantActivateContest -= _contestSubview.StartWith;
		}
	}
}
