/*
 * Activity state condition bound to the timer activity entity through the generic base.
 */
using CyveVik.Activities.Components.Conditions;
using CyveVik.Activities.Modules.Timer.Entities;

namespace CyveVik.Activities.Modules.Timer.Components
{
    public class TimerActivityStateCondition: BaseActivityStateCondition<TimerActivityEntity> { }
}
