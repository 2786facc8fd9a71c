/*
 * Sends the inspector-configured pictures poll data to the polls module when the activity starts.
 */
using CyveVik.Activities.Entities.Activity;
using CyveVik.Activities.Modules.Polls.Model.Data.Common;
using UnityEngine;

namespace CyveVik.Activities.Modules.Polls.Entities
{
    public class PicturesPollActivityEntity : ActivityEntityWithoutSettings
    {
        [SerializeField]
        private PicturesPollData _data = new PicturesPollData();

        protected override void StartActivityRunning()
        {
            base.StartActivityRunning();
            PollsModule.StartPicturesPoll(_data);
        }
    }
}
