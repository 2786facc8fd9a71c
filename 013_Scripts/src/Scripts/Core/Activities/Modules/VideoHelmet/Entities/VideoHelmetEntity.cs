/*
 * Triggered entity that asks the video helmet model to play its configured video at this helmet's
 * transform.
 */
using CyveVik.Activities.Entities.Triggered;
using CyveVik.Activities.Modules.VideoHelmet.Model;
using UnityEngine;

namespace CyveVik.Activities.Modules.VideoHelmet.Entities
{
    public class VideoHelmetEntity: BaseTriggeredEntity
    {
        [SerializeField] private string _videoUrl = default;

        protected override void HandleTriggerAction()
        {
            VideoHelmetModel.HandleWantPlay(_videoUrl, transform);
        }
    }
}
