/*
 * Supplies the gathering activity's id through the generic activity id provider base.
 */
using CyveVik.Activities.Components.Providers;
using CyveVik.Activities.Modules.Gathering.Entities;

namespace CyveVik.Activities.Modules.Gathering.Components
{
    public class GatheringActivityIdProvider : ActivityIdProvider<GatheringActivityEntity>
    {
    }
}
