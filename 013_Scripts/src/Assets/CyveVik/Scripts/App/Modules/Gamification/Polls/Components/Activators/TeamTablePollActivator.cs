/*
 * Starts the team table poll through PollsModule one frame after each time this component is
 * enabled.
 */
using UnityEngine;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.Gamification.Modules.Polls.Components.Activators
{
    public class TeamTablePollActivator : MonoBehaviour
    {
        private void OnEnable()
        {
            CoroutinesUtil.CallNextFrame(this, PollsModule.StartTeamTablePoll);
        }
    }
}
