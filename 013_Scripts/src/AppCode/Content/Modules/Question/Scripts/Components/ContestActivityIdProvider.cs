/*
 * Binds the generic activity id provider to ContestActivityEntity and adds no members.
 */
using CyveVik.Activities.Components.Providers;
using CyveVik.Activities.Modules.Questions.Entities;

namespace CyveVik.Activities.Modules.Questions.Components
{
	public class ContestActivityIdProvider : ActivityIdProvider<ContestActivityEntity>
	{
	}
}
