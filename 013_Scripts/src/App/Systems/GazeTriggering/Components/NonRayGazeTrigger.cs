/*
 * Gaze trigger chosen without a raycast. It stays registered with GazeTriggeringSystem while
 * enabled, and its cursor is always drawn in the near frustum.
 */
using CyveVik.App.Model.GazeTrigger.Enumerations;

namespace CyveVik.App.Systems.GazeTriggering.Components
{
    public class NonRayGazeTrigger : BaseGazeTrigger
    {
        public override GazeTriggerViewKind ViewKind => GazeTriggerViewKind.NearFrustum;
        public override bool IsNonRay => true;

        private void OnEnable()
        {
            GazeTriggeringSystem.RegisterNonRay(this);
        }

        private void OnDisable()
        {
            GazeTriggeringSystem.UnregisterNonRay(this);
        }
    }
}
