/*
 * Integer ids for stored data, declared in separate groups. Values repeat across groups: 1 appears
 * in four groups, for example. An id therefore has meaning only together with the group it belongs
 * to.
 */
namespace CyveVik.Core.Constants
{
    public static class DataIds
    {
        public const int Universal = 0;
        public const int EventSettings = 1;
        public const int VideoStreams = 2;
        public const int Weather = 3;
        public const int SpecialObjects = 4;
        public const int Activities = 5;
        
        /// <summary>
        /// The activity group restarts at 1, so these values overlap EventSettings and the ids
        /// above.
        /// </summary>
        public const int ActivitySettings = 1;
        public const int ActivityScoreboard = 2;
        public const int ActivityServerCustom0 = 3;
        public const int ActivityServerCustom1 = 4;
        public const int ActivityServerCustom2 = 5;
        
        public const int ActivitySessionCustom0 = 1;
        public const int ActivitySessionCustom1 = 2;
        public const int ActivitySessionCustom2 = 3;
        
        /// <summary>
        /// Badge through VoiceChat form a further group that again starts at 1.
        /// </summary>
        public const int Badge = 1;
        public const int PlayerRole = 2;
        public const int Avatar = 3;
        public const int Sit = 4;
        public const int RoomArea = 5;
        public const int VoiceChat = 6;
    }
}
