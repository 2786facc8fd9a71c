/*
 * Module type for timer activities; all its behaviour comes from the base module.
 */
namespace CyveVik.Activities.Modules.Timer
{
    public class TimerModule: BaseActivitiesModule<TimerModule> { }
}
