/*
 * Declares database operations on user data, keyed by a user object or a string id; avatar
 * deletion is the only member returning void instead of a Task.
 */
using System.Threading.Tasks;
using CyveVik.Core.Services.Server.Model.Data;
using CyveVik.Core.Services.Auth.Data;

namespace CyveVik.Core.Services.Server.Database
{
    public interface IDatabaseUserService
    {
        /// <summary>
        /// Takes the same builder type that GetUserInfoAsync returns.
        /// </summary>
        Task SetUserInfoAsync(GlobalUserData user, UserInfoDataBuilder userInfo);
        Task<UserInfoDataBuilder> GetUserInfoAsync(GlobalUserData user);
        Task<int> GetUniquePhotonUserIdAsync();
        Task<FbAvatarData> GetFbAvatarData(string userId);
        void DeleteDbAvatarData(string userId);
        Task SetSignInTimestamp(string userId);
    }
}
