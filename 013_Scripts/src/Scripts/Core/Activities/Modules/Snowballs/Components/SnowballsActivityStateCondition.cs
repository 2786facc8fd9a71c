using CyveVik.Activities.Components.Conditions;
using CyveVik.Activities.Modules.Snowballs.Entities;

namespace CyveVik.Activities.Modules.Snowballs.Components
{
    /// <summary>
    /// Activity state condition for the snowballs activity.
    /// </summary>
    public class SnowballsActivityStateCondition: BaseActivityStateCondition<SnowballsActivityEntity> { }
}
