/*
 * Binds the generic activity state condition to the gathering activity entity; adds no members.
 */
using CyveVik.Activities.Components.Conditions;
using CyveVik.Activities.Modules.Gathering.Entities;

namespace CyveVik.Activities.Modules.Gathering.Components
{
    public class GatheringActivityStateCondition : BaseActivityStateCondition<GatheringActivityEntity>
    {
    }
}
