/*
 * Static registry that maps a service interface type to one instance.
 */
using System;
using System.Collections.Generic;
using PrinoNo.CoreLib.Patterns.ServiceLocator.Service;

namespace PrinoNo.CoreLib.Patterns.ServiceLocator.Locator {
    public static class ServiceLocator {
        private static readonly Dictionary<Type, IService> ServicesByType =
                new Dictionary<Type, IService>();

        public static void Register<T>(IService service) where T : IService {
            var type = typeof(T);
            // Keyed by T, not by the service's runtime type; registering again for the same T
            // replaces the earlier service.
            ServicesByType[type] = service;
        }

        public static void Unregister<T>() where T : IService {
            var type = typeof(T);
            ServicesByType.Remove(type);
        }

        public static T Get<T>() where T : IService {
            var type = typeof(T);
            // Throws KeyNotFoundException when nothing is registered for T, so HasService is the
            // check to use first; the cast throws if the stored service is not a T.
            return (T) ServicesByType[type];
        }

        public static bool HasService<T>() where T : IService {
            var type = typeof(T);
            return ServicesByType.ContainsKey(type);
        }
    }
}
