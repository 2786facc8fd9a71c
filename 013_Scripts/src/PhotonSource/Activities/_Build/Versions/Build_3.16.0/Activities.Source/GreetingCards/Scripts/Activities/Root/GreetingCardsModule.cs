
/*
 * Declares the greeting cards module with no members beyond its base.
 */
using static CyveVik.Libs.SerializationLib.Enumerations.VolatileLevel;

namespace CyveVik.Activities.Modules.GreetingCards
{
	public class GreetingCardsModule : BaseActivitiesModule<GreetingCardsModule>
	{
	}
}
