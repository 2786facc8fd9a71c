/*
 * Lists distribution scopes: none, activity, room, nearby rooms and shared.
 */
namespace CyveVik.Libs.SerializationLib.Enumerations
{
    public enum VolatileLevel
    {
        NoVolatileDistribution,
        Activity,
        Room,
        NearbyRooms,
        Shared
    }
}
