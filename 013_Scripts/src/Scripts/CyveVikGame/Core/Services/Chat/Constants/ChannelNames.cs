/*
 * Chat channel name prefixes in a dot-separated hierarchy. Visible channels sit under .vsb and
 * hidden ones under .hdn, which splits into volatile, server and session groups, each with shared,
 * room and activity variants. Longer prefixes extend shorter ones, so a match on a short prefix
 * also matches its subgroups.
 */
namespace CyveVik.Core.Services.Chat.Constants
{
    public static class ChannelNames
    {
        #region Prefixes

        const string VisiblePrefix = ".vsb";
        /// <summary>
        /// This does not start with .vsb, so a match on the visible root does not include it.
        /// </summary>
        public const string VisibleNamePrefix = ".vn:";
        public const string VisibleRoomPrefix = ".vsb.r";
        public const string VisiblePlayerRolePrefix = ".vsb.x";
        public const string VisibleCustomPrefix = ".vsb.c";
        public const string VisiblePredefinedPrefix = ".vsb.p";
        
        public const string HiddenPrefix = ".hdn";
        
        public const string VolatilePrefix = ".hdn.v";
        public const string ServerSharedPrefix = ".hdn.sr.sh";
        public const string ServerRoomPrefix = ".hdn.sr.r";
        public const string ServerActivityPrefix = ".hdn.sr.a";
        const string ServerPrefix = ".hdn.sr";
        
        public const string SessionSharedPrefix = ".hdn.ss.sh";
        public const string SessionRoomPrefix = ".hdn.ss.r";
        public const string SessionActivityPrefix = ".hdn.ss.a";
        const string SessionPrefix = ".hdn.ss";
        
        public const string VolatileActivityPrefix   = ".hdn.v.a";
        public const string VolatileNearbyRoomsPrefix   = ".hdn.v.nr";
        public const string VolatileRoomPrefix = ".hdn.v.r";
        /// <summary>
        /// The same string as the private VolatileSharedPrefix, exposed as a complete channel name.
        /// </summary>
        public const string VolatileSharedName = ".hdn.v.sh";
        const string VolatileSharedPrefix = ".hdn.v.sh";

        #endregion
    }
}
