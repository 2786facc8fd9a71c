using CyveVik.App.Scopes;
using CyveVik.Core.Services.Photon;
using CyveVik.Core.Systems.Executing.Runtime;

using static CyveVik.Libs.SerializationLib.Enumerations.VolatileLevel;

namespace CyveVik.Activities.Modules.GreetingCards
{
	public class GreetingCardsModule : BaseActivitiesModule<GreetingCardsModule>
	{
	}
}
