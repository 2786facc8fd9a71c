/*
 * Anything that can supply a user id, such as the one role conditions check.
 */
namespace CyveVik.Core.Model.Users.Interfaces
{
    public interface IUserIdProvider
    {
        int UserId { get; }
    }
}
