/*
 * Activity id provider bound to the paintball entity type; all behaviour is inherited.
 */
using CyveVik.Activities.Components.Providers;
using CyveVik.Activities.Modules.Skirmish.Entities;

namespace CyveVik.Activities.Modules.Skirmish.Components.Providers
{
    public class PaintballActivityIdProvider : ActivityIdProvider<PaintballActivityEntity>
    {
    }
}
