/*
 * Implements the auth calls on Firebase Auth and keeps each user's profile record in a
 * Firestore-backed user database. Every path that yields a user ends in LoadUserAsync, which
 * copies the Firebase account into a GlobalUserData and overlays the stored record; with no
 * signed-in account the result is a guest.
 */
using System;
using System.Threading.Tasks;
using Firebase.Auth;
using Firebase.Extensions;
using CyveVik.Core.Services.Auth.Data;
using CyveVik.Core.Services.Firestore;
using CyveVik.Core.Services.Server.Database;
using CyveVik.Core.Services.Server.Model.Data;

namespace CyveVik.Core.Services.Auth
{
    internal class FirebaseAuthService : IAuthService
    {
        private readonly FirebaseAuth _auth = FirebaseAuth.DefaultInstance;
        private readonly IDatabaseUserService _database = new FirestoreService();

        /// <summary>
        /// Any failure while loading the cached user yields a guest instead of an error.
        /// </summary>
        public void GetCachedUser(Action<GlobalUserData> onComplete) =>
            LoadUserAsync(_auth.CurrentUser).ContinueWithOnMainThread(t => onComplete(t.IsFaulted ? GetGuest() : t.Result));

        public async Task<GlobalUserData> LoginEmailPasswordAsync(string email, string password)
        {
            var user = await _auth.SignInWithEmailAndPasswordAsync(email, password);
            // The sign-in timestamp is written before the user is loaded; a failure at any step
            // faults the returned task.
            await _database.SetSignInTimestamp(user.UserId);
            return await LoadUserAsync(user);
        }

        public Task<GlobalUserData> LoginFacebookAsync(string accessToken) =>
            throw new NotSupportedException("Facebook sign-in is not available.");

        public Task ResetPasswordAsync(string email) => _auth.SendPasswordResetEmailAsync(email);

        public Task<GlobalUserData> SignOut()
        {
            _auth.SignOut();
            return Task.FromResult(GetGuest());
        }

        public async Task<GlobalUserData> SignUpEmailPasswordAsync(string email, string pass, string name, string companyName)
        {
            // Creating the account signs it in, so the verification email below goes to the new
            // user; steps run in order: account, display name, stored record with a unique id from
            // the database, email, load.
            var user = await _auth.CreateUserWithEmailAndPasswordAsync(email, pass);
            await user.UpdateUserProfileAsync(new UserProfile {DisplayName = name});
            var userData = GetUserData(user);
            var userInfo = new UserInfoDataBuilder()
                .SetFirstName(name)
                .SetCompanyName(companyName)
                .SetSignUpMethod(SignUpMethodType.EmailPassword)
                .SetPhotonUserId(await _database.GetUniquePhotonUserIdAsync());
            await _database.SetUserInfoAsync(userData, userInfo);
            await SendEmailVerificationAsync();
            return await LoadUserAsync(user);
        }

        public async Task UpdateUserInfoAsync(GlobalUserData user, UserInfoDataBuilder info)
        {
            // An empty photo url is passed as null rather than as a Uri.
            await _auth.CurrentUser.UpdateUserProfileAsync(new UserProfile
            {
                DisplayName = info.FirstName,
                PhotoUrl = string.IsNullOrEmpty(info.PhotoUrl) ? null : new Uri(info.PhotoUrl)
            });
            await _database.SetUserInfoAsync(user, info);
            // The passed user is changed in place only after both writes succeed.
            info.UpdateUser(user);
        }

        public Task SendEmailVerificationAsync() => _auth.CurrentUser.SendEmailVerificationAsync();

        public async Task ChangePasswordAsync(string oldPassword, string newPassword)
        {
            // Signing in again with the current email and the old password checks it; a wrong one
            // fails before the new password is set.
            var user = await _auth.SignInWithEmailAndPasswordAsync(_auth.CurrentUser.Email, oldPassword);
            await user.UpdatePasswordAsync(newPassword);
        }

        private async Task<GlobalUserData> LoadUserAsync(FirebaseUser user)
        {
            if (user == null) return GetGuest();

            var userData = GetUserData(user);
            var userInfo = await _database.GetUserInfoAsync(userData);
            // Without a stored record the Firebase values stand.
            userInfo?.UpdateUser(userData);
            // Verified if either flag holds: Firebase false with the stored flag true gives true.
            userData.IsEmailVerified |= userInfo?.CustomIsEmailVerified ?? false;
            return userData;
        }

        private static GlobalUserData GetUserData(FirebaseUser user) => new GlobalUserData
        {
            UserId = user.UserId,
            Email = user.Email,
            DisplayName = user.DisplayName,
            PhotoUrl = user.PhotoUrl?.ToString(),
            IsEmailVerified = user.IsEmailVerified
        };

        private static GlobalUserData GetGuest() => new GlobalUserData {IsGuestUser = true};
    }
}
