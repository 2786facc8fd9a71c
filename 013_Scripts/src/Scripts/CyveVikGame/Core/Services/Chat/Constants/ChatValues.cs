/*
 * Fixed chat limits: history length, how many old messages are dropped at once, a per-client
 * message limit and the subscribe interval.
 */
namespace CyveVik.Core.Services.Chat.Constants
{
    public static class ChatValues
    {
        public const int VisibleNumHistory = 20;

        public const int NumOldMessagesToRemove = 10;

        public const int ChatClientMessageLimit =  1;

        public const float SubscribeInterval = 0.1f;
    }
}
