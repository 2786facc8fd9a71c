/*
 * Keeps one config object per type in a static dictionary, where the last UpdateConfig wins and
 * reset removes the type.
 */
using System.Collections.Generic;

namespace PrinoNo.ConfigLib.Model
{
    public static class ConfigModel
    {
        private static readonly Dictionary<System.Type, object> ConfigByType = new Dictionary<System.Type, object>();

        public static void UpdateConfig<T>(T config) where T : new()
        {
            ConfigByType[typeof(T)] = config;
        }

        public static void ResetContainer<T>() where T : new()
        {
            ConfigByType.Remove(typeof(T));
        }

        public static T GetConfig<T>() where T : new()
        {
            // A missing type yields a new uncached T on each call, so changes made to it are not
            // kept.
            return ConfigByType.TryGetValue(typeof(T), out var config) ? (T) config : new T();
        }
    }
}
