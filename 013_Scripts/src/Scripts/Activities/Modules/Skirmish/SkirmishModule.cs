
/*
 * Skirmish activities module; all behaviour comes from its generic base class.
 */
namespace CyveVik.Activities.Modules.Skirmish
{
    public class SkirmishModule : BaseActivitiesModule<SkirmishModule>
    {
    }
}
