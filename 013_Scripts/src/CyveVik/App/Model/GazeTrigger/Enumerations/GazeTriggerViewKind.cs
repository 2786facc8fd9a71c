/*
 * The kinds of view that a gaze trigger reports through ViewKind.
 */
namespace CyveVik.App.Model.GazeTrigger.Enumerations
{
    public enum GazeTriggerViewKind
    {
        NearFrustum,
        FacingToCamera,
        FacingUp
    }
}
