/*
 * Supplies an IUserIdProvider either as one shared instance that reports UsersModel.CurrentUserId
 * at each read, or as the first provider found on the GameObject or its parents.
 */
using CyveVik.Core.Model.Common.Enumerations;
using CyveVik.Core.Model.Common.Interfaces;
using UnityEngine;
using CyveVik.Core.Model.Models.Users;

namespace CyveVik.Core.Model.Common.Utils
{
    public static class UserIdProviderUtil
    {
        public static void InitUserIdProviderIfNotYet(ref IUserIdProvider provider,GameObject gameObject, UserIdProviderMode mode)
        {
            // An existing provider is kept; when the parent search finds none, the field stays
            // null and the next call searches again.
            provider = provider ?? InitUserIdProviderFor(gameObject: gameObject, mode: mode);
        }

        public static IUserIdProvider InitUserIdProviderFor(GameObject gameObject, UserIdProviderMode mode)
        {
            IUserIdProvider  provider = mode == UserIdProviderMode.SelfFor ? DefaultUserIdProvider : gameObject.GetComponentInParent<IUserIdProvider>();
            return provider;
        }

        private static readonly LocalUserIdProvider DefaultUserIdProvider  = new LocalUserIdProvider();

       
        private class LocalUserIdProvider : IUserIdProvider
        {
            int IUserIdProvider.UserId => UsersModel.CurrentUserId;
        }
    }
}
