/*
 * Module type for special chats; all its behaviour comes from the base module.
 */
namespace CyveVik.Activities.Modules.SpecialChats
{
    public class SpecialChatsModule: BaseActivitiesModule<SpecialChatsModule> { }
}
