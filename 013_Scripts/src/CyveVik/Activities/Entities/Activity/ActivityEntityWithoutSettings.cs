/*
 * An activity with no settings to wait for starts running right after the base preparation step.
 */
using CyveVik.Activities.Model.Data.Activities;

namespace CyveVik.Activities.Entities.Activity
{
    public abstract class ActivityEntityWithoutSettings : BaseActivityEntity
    {
        protected override void PrepareActivityRunning()
        {
            base.PrepareActivityRunning();
            StartActivityRunning();
        }
    }
}
