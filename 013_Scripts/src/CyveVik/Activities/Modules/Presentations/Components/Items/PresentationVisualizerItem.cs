/*
 * Shows the current slide and the presenter's pointer for one activity id, which is set in the
 * inspector. While enabled, it listens for stored server activity data and for volatile chat data,
 * keeps only messages for that id and forwards them to a SlideItem. Stored data drives the slide
 * and its text; volatile data drives the pointer. On enable it also renders at once from the
 * locally cached server data, so the view does not wait for the next server update.
 */
using PrinoNo.EnumLib.Model.Interfaces;
using CyveVik.Activities.Modules.Presentations.Model.Data;
using CyveVik.Core.Model.Activities;
using CyveVik.Core.Services.Chat;
using UnityEngine;
using UnityEngine.Serialization;
using CyveVik.Activities.Model.EnumAttributes;

namespace CyveVik.Activities.Modules.Presentations.Components.Items
{
    public sealed class PresentationVisualizerItem : MonoBehaviour, IWithEnum
    {
        [FormerlySerializedAs("_gameId")] [ActivityEnum] [SerializeField] private int _activityId;
        [SerializeField] private SlideItem _slideItem;

        private void OnEnable()
        {
            ActivitiesModel.DataEvents.AddHandler<Libs.SerializationLib.Data.Stored.Activity.UniversalServerActivityData>(PresentationServerHandler);
            ChatService.DataEvents.AddHandler<PresentationVolatileData>(PresentationVolatileHandler);
            
            StartVisualization();
        }

        private void OnDisable()
        {
            ActivitiesModel.DataEvents.RemoveHandler<Libs.SerializationLib.Data.Stored.Activity.UniversalServerActivityData>(PresentationServerHandler);
            ChatService.DataEvents.RemoveHandler<PresentationVolatileData>(PresentationVolatileHandler);
        }

        private void StartVisualization()
        {
            var data = ActivitiesModel.GetOrInitServer<Libs.SerializationLib.Data.Stored.Activity.UniversalServerActivityData>(_activityId);

            // When the cached data belongs to an earlier start of this activity, it is reset to
            // slide 0 with no text, so slide state from that earlier run is not shown.
            if (data.Data.ActivityStartId != CyveVik.Activities.Model.Utils.ActivitiesUtil.GetActivityStartId(_activityId))
            {
                data.Data.IntArray = new[] {0};
                data.Data.StringArray = new [] {string.Empty};
            }

            // The id is set here so that the id check in PresentationServerHandler accepts this
            // data.
            data.ActivityId = _activityId;
            PresentationServerHandler(data);
        }

        private void PresentationServerHandler(Libs.SerializationLib.Data.Stored.Activity.UniversalServerActivityData data)
        {
            if (data.ActivityId == _activityId)
            {
                // Slides are null until the entity has loaded them; SlideItem then updates only
                // the overlay text.
                var slides = PresentationsModule.GetSlidesOrNull(_activityId) ;
                _slideItem.UpdateSlideView(slides, data);
            }
        }

        private void PresentationVolatileHandler(PresentationVolatileData data)
        {
            if (data.ActivityId == _activityId)
            {
                _slideItem.UpdatePointerView(data);
            }
        }
    }
}
