/*
 * Authentication contract with a sign-up method choice. It covers async login by email and
 * password or Facebook token, sign-up, sign-out, password reset and change, profile updates and
 * verification mail. The cached user comes back through a callback rather than a Task.
 */
using System;
using System.Threading.Tasks;
using CyveVik.Core.Services.Auth.Data;
using CyveVik.Core.Services.Server.Model.Data;

namespace CyveVik.Core.Services.Auth
{
    public enum SignUpMethodType
    {
        EmailPassword,
        Facebook
    }

    /// <summary>
    /// With no access modifier, this interface is internal to its assembly.
    /// </summary>
    interface IAuthService
    {
        void GetCachedUser(Action<GlobalUserData> onComplete);

        Task<GlobalUserData> LoginEmailPasswordAsync(string email, string password);
        Task<GlobalUserData> LoginFacebookAsync(string accessToken);
        Task ResetPasswordAsync(string email);
        Task<GlobalUserData> SignOut();
        Task<GlobalUserData> SignUpEmailPasswordAsync(string email, string pass, string name, string companyName);
        Task UpdateUserInfoAsync(GlobalUserData user, UserInfoDataBuilder info);
        Task SendEmailVerificationAsync();
        Task ChangePasswordAsync(string oldPassword, string newPassword);
    }
}
