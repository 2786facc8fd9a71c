/*
 * On enable, schedules QuestionsModel.DispatchWantActivateContest for the next frame, unless
 * IsActivityStartIdAsInUniversalSessionUser returns true.
 */
using CyveVik.Activities.Components;
using CyveVik.Activities.Modules.Questions.Model;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.Activities.Modules.Questions.Components
{
	public class ContestActivator : BaseActivityComponent
	{
		private void OnEnable()
		{
			if (!IsActivityStartIdAsInUniversalSessionUser())
			{
				CoroutinesUtil.CallNextFrame(this, QuestionsModel.DispatchWantActivateContest);
			}
		}
	}
}
