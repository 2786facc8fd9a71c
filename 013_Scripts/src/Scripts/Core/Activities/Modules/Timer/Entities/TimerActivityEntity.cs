/*
 * Timer activity whose start and finish messages are the optional captions from its settings.
 */
using CyveVik.Activities.Entities.Activity;
using CyveVik.Activities.Modules.Timer.Model.Data;

namespace CyveVik.Activities.Modules.Timer.Entities
{
    public class TimerActivityEntity: ActivityEntityWithSettings<TimerSettingsData>
    {
        protected override string StartMessage => Settings.OptionalStartCaption;
        protected override string FinishMessage => Settings.OptionalEndCaption;
    }
}
