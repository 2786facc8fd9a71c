/*
 * Keeps the current user and sends each auth call here through one FirebaseAuthService. Results
 * arrive on the main thread through ContinueWithOnMainThread; each success that yields a user
 * replaces User and raises OnUserUpdated before the caller's callback, while failures leave User
 * unchanged and pass on the task's inner exception.
 */
using System;
using System.Threading.Tasks;
using Firebase.Extensions;
using CyveVik.Core.Services.Auth.Data;
using CyveVik.Core.Services.Server.Model.Data;

namespace CyveVik.Core.Services.Auth
{
    public static class AuthService
    {
        private static readonly IAuthService Service = new FirebaseAuthService();

        /// <summary>
        /// A guest until a cached user or a sign-in replaces it.
        /// </summary>
        public static GlobalUserData User { get; private set; } = new GlobalUserData {IsGuestUser = true};

        public static event Action OnUserUpdated = () => { };

        public static void GetCachedUser(Action<GlobalUserData> onLoaded) =>
            Service.GetCachedUser(user =>
            {
                User = user;
                OnUserUpdated();
                onLoaded?.Invoke(user);
            });

        public static void LoginEmailPassword(string email, string password, Action<GlobalUserData> onSuccess,
            Action<SystemException> onFail) =>
            Handle(Service.LoginEmailPasswordAsync(email, password), onSuccess, e => onFail?.Invoke(ToSystem(e)));

        public static void ResetPassword(string email, Action onSuccess, Action<SystemException> onFail) =>
            Service.ResetPasswordAsync(email).ContinueWithOnMainThread(t =>
            {
                if (t.IsFaulted) onFail?.Invoke(ToSystem(t.Exception.InnerException));
                else onSuccess?.Invoke();
            });

        public static void SignUpEmailPassword(string email, string pass, string name, string companyName,
            Action<GlobalUserData> onSuccess, Action<Exception> onFail) =>
            Handle(Service.SignUpEmailPasswordAsync(email, pass, name, companyName), onSuccess, onFail);

        /// <summary>
        /// User is not reassigned here; the service updates the passed object in place, and
        /// OnUserUpdated announces it.
        /// </summary>
        public static void UpdateUserInfo(UserInfoDataBuilder info, Action onSuccess = null, Action<Exception> onFail = null) =>
            Service.UpdateUserInfoAsync(User, info).ContinueWithOnMainThread(t =>
            {
                if (t.IsFaulted)
                {
                    onFail?.Invoke(t.Exception.InnerException);
                    return;
                }
                OnUserUpdated();
                onSuccess?.Invoke();
            });

        /// <summary>
        /// Signing out goes through Handle, so User becomes the guest the service returns.
        /// </summary>
        public static void SignOut() => Handle(Service.SignOut(), null, null);

        private static void Handle(Task<GlobalUserData> task, Action<GlobalUserData> onSuccess, Action<Exception> onFail) =>
            task.ContinueWithOnMainThread(t =>
            {
                if (t.IsFaulted)
                {
                    // t.Exception is an AggregateException; its InnerException is the first of the
                    // task's errors.
                    onFail?.Invoke(t.Exception.InnerException);
                    return;
                }
                User = t.Result;
                OnUserUpdated();
                onSuccess?.Invoke(User);
            });

        /// <summary>
        /// Exceptions that are not SystemException are wrapped in an InvalidOperationException with
        /// the same message, keeping the original as inner.
        /// </summary>
        private static SystemException ToSystem(Exception exception) =>
            exception as SystemException ?? new InvalidOperationException(exception.Message, exception);
    }
}
