/*
 * Applies the base activity state condition to PaintballActivityEntity and adds no members.
 */
using CyveVik.Activities.Components.Conditions;
using CyveVik.Activities.Modules.Skirmish.Entities;
using CyveVik.Activities.Modules.Skirmish.Model;


namespace CyveVik.Activities.Modules.Skirmish.Components.Conditions
{
    public class PaintballActivityStateCondition : BaseActivityStateCondition<PaintballActivityEntity>
    {
    }
}
