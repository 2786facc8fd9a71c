/*
 * Activity lifecycle states, numbered from Sleeping through Waking and PreparingToRun to Running.
 */
namespace CyveVik.Activities.Model.Enumerations
{
    public enum ActivityState
    {
        Sleeping = 0,
        Waking = 1,
        PreparingToRun = 2,
        Running = 3
    }
}
