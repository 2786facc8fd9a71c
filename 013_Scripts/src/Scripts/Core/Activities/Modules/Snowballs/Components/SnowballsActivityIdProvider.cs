using CyveVik.Activities.Components.Providers;
using CyveVik.Activities.Modules.Snowballs.Entities;

namespace CyveVik.Activities.Modules.Snowballs.Components
{
    /// <summary>
    /// Activity id provider for the snowballs activity.
    /// </summary>
    public class SnowballsActivityIdProvider: ActivityIdProvider<SnowballsActivityEntity> { }
}
