/*
 * Starts the team table poll one frame after this object is enabled.
 */
using UnityEngine;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.Activities.Modules.Polls.Components.Activators
{
	public class TeamTablePollActivator : MonoBehaviour
	{
		private void OnEnable()
		{
			this.CallNextFrame(PollsModule.StartTeamTablePoll);
		}
	}
}
