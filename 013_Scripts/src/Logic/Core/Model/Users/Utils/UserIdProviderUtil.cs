/*
 * Chooses where a component gets its user id. UseCurrentUserId gives a shared provider that reads
 * UsersModel.CurrentUserId on each access; any other mode searches the GameObject and its parents
 * for an IUserIdProvider.
 */
using UnityEngine;
using CyveVik.Core.Model.Users.Enumerations;
using CyveVik.Core.Model.Users.Interfaces;

namespace CyveVik.Core.Model.Users.Utils
{
    public static class UserIdProviderUtil
    {
        private static readonly LocalUserIdProvider DefaultUserIdProvider = new LocalUserIdProvider();

        public static void InitUserIdProviderIfNotYet(ref IUserIdProvider provider, GameObject gameObject,
            UserIdProviderMode mode)
        {
            // Only a null field is filled, so an existing provider stays. If the parent search
            // finds none, the field stays null and the next call searches again.
            if (provider == null)
                provider = InitUserIdProviderFor(gameObject, mode);
        }
        
        public static IUserIdProvider InitUserIdProviderFor(GameObject gameObject, UserIdProviderMode mode)
        {
            return mode switch
            {
                UserIdProviderMode.UseCurrentUserId => DefaultUserIdProvider,
                _ => gameObject.GetComponentInParent<IUserIdProvider>()
            };
        }
        
        private class LocalUserIdProvider : IUserIdProvider
        {
            int IUserIdProvider.UserId => UsersModel.CurrentUserId;
        }
    }
}
