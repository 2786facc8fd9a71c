/*
 * How a user id source is chosen: the current user, or a provider in a parent.
 */
namespace CyveVik.Core.Model.Users.Enumerations
{
    public enum UserIdProviderMode
    {
        UseCurrentUserId = 0,
        UseProviderInParent = 1
    }
}
