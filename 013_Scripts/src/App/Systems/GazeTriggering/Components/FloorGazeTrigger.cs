/*
 * Marker type that the floor raycast pass looks for; it adds no behaviour.
 */
namespace CyveVik.App.Systems.GazeTriggering.Components
{
    public class FloorGazeTrigger : BaseGazeTrigger
    {
    }
}
