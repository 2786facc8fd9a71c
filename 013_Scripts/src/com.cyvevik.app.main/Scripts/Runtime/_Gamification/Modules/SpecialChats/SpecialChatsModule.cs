/*
 * Adds only its inspector-listed gamification items; it has no behavior beyond the base module.
 */
namespace CyveVik.Gamification.Modules.SpecialChats
{
    public class SpecialChatsModule : BaseGamificationModule<SpecialChatsModule> { }
}
