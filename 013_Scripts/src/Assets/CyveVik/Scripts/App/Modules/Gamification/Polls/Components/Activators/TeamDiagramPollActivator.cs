/*
 * Starts the team diagram poll through PollsModule one frame after each time this component is
 * enabled.
 */
using UnityEngine;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.Gamification.Modules.Polls.Components.Activators
{
    public class TeamDiagramPollActivator : MonoBehaviour
    {
        private void OnEnable()
        {
            CoroutinesUtil.CallNextFrame(this, PollsModule.StartTeamDiagramPoll);
        }
    }
}
