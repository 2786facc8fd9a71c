/*
 * Enum attribute for activities. ActivitiesStatesModel counts its entries to know which activity
 * ids to check.
 */
using PrinoNo.EnumLib.Model.EnumAttributes;

namespace CyveVik.Activities.Model.EnumAttributes
{
    public class ActivityEnumAttribute : BaseEnumAttribute
    {
    }

    public class ActivityEnumContainer : BaseEnumContainer<ActivityEnumAttribute>
    {
    }
}
