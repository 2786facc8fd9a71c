using CyveVik.Core.Systems.Modules;

namespace CyveVik.Activities.Modules.Skirmish
{
    public class SkirmishModule : BaseActivitiesModule<SkirmishModule>
    {
    }
}
