/*
 * Supplies the activity id for the timer activity entity through the generic provider.
 */
using CyveVik.Activities.Components.Providers;
using CyveVik.Activities.Modules.Timer.Entities;

namespace CyveVik.Activities.Modules.Timer.Components
{
    public class TimerActivityIdProvider: ActivityIdProvider<TimerActivityEntity> { }
}
