/*
 * Starts the team diagram poll one frame after this object is enabled.
 */
using UnityEngine;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.Activities.Modules.Polls.Components.Activators
{
	public class TeamDiagramPollActivator : MonoBehaviour
	{
		private void OnEnable()
		{
			this.CallNextFrame(PollsModule.StartTeamDiagramPoll);
		}
	}
}
