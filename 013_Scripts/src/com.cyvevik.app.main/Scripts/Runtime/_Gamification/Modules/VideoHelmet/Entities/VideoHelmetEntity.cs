/*
 * When triggered, passes its inspector-set video URL and its own transform to VideoHelmetModel,
 * which raises the play-wanted event.
 */
using UnityEngine;
using CyveVik.Gamification.Entities.Triggered;
using CyveVik.Gamification.Modules.VideoHelmet.Model;

namespace CyveVik.Gamification.Modules.VideoHelmet.Entities
{
    public class VideoHelmetEntity : BaseTriggeredEntity
    {
        [SerializeField] private string _videoUrl;

        protected override void HandleTriggerAction()
            => VideoHelmetModel.HandleWantPlay(_videoUrl, transform);
    }
}
