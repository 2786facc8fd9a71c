
using static CyveVik.Libs.SerializationLib.Enumerations.VolatileLevel;

namespace CyveVik.Activities.Modules.Lottery
{
	/// <summary>
	/// Empty module; all behaviour comes from BaseActivitiesModule, with this type as its argument.
	/// </summary>
	public class LotteryModule : BaseActivitiesModule<LotteryModule>
	{
	}
}
