/*
 * Applies the base activity state condition to ContestActivityEntity and adds no members.
 */
using CyveVik.Activities.Components.Conditions;
using CyveVik.Activities.Modules.Questions.Entities;

namespace CyveVik.Activities.Modules.Questions.Components
{
	public class ContestActivityStateCondition : BaseActivityStateCondition<ContestActivityEntity>
	{
	}
}
