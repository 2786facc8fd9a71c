/*
 * Declares the lottery gamification module type, with no members of its own.
 */
namespace CyveVik.Gamification.Modules.Lottery
{
    public class LotteryModule : BaseGamificationModule<LotteryModule>
    {
    }
}
