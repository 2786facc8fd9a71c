/*
 * Flipchart activities module; all behaviour comes from the generic base module.
 */
using CyveVik.Activities.Model.Enumerations;
using CyveVik.Activities.Modules.Flipchart.Entities;

namespace CyveVik.Activities.Modules.Flipchart
{
    public class FlipchartModule : BaseActivitiesModule<FlipchartModule>
    {
    }
}
