/*
 * Numeric ids of player roles, from the general admin through specific admin roles to speaker and
 * asking roles. The ids run consecutively from 1 to 11.
 */
namespace CyveVik.Core.Constants
{
    public static class PlayerRoleIds
    {
        public const int Admin = 1;
        public const int VideoStreamsAdmin = 2;
        public const int PresentationsAdmin = 3;
        public const int PlayerRolesAdmin = 4;
        public const int WeatherAdmin = 5;
        public const int SpecialObjectsAdmin = 6;
        public const int EventSettingsAdmin = 7;
        public const int GameAdmin = 8;
        public const int Speaker = 9;
        public const int WantsAsk = 10;
        public const int Ask = 11;
    }
}
