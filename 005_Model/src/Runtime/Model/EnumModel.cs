/*
 * Static registry that maps each attribute type to its active container and answers enum count and
 * name queries for that type. Containers register themselves when enabled and are removed when
 * disabled. If a container is registered, it answers; otherwise the persistent names of a cached,
 * default-constructed attribute are used.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;
using PrinoNo.EnumLib.Model.EnumAttributes;

namespace PrinoNo.EnumLib.Model
{
    public static class EnumModel
    {
        private static readonly Dictionary<Type, UnityEngine.Object> ContainerByAttribute = new();
        private static readonly Dictionary<Type, BaseEnumAttribute> AttributeByType = new();

        public static void UpdateContainer<T>(BaseEnumContainer<T> container)
            where T : BaseEnumAttribute
        {
            // Overwrites any earlier container for the same type, so the one enabled last wins.
            ContainerByAttribute[typeof(T)] = container;
        }

        public static void ResetContainer<T>()
            where T : BaseEnumAttribute
        {
            ContainerByAttribute.Remove(typeof(T));
        }

        public static int GetEnumCount<T>()
            where T : BaseEnumAttribute, new()
        {
            var container = GetContainer<T>();
            return container != null ? container.GetCount() : GetAttribute<T>().PersistentNames.Length;
        }

        public static string GetEnumName<T>(int index)
            where T : BaseEnumAttribute, new()
        {
            var container = GetContainer<T>();
            if (container != null)
            {
                return container.GetName(index);
            }

            var names = GetAttribute<T>().PersistentNames;
            // Negative or out-of-range indices give an empty string, as the container path does.
            return index >= 0 && index < names.Length ? names[index] : string.Empty;
        }

        private static BaseEnumContainer<T> GetContainer<T>()
            where T : BaseEnumAttribute
        {
            return CollectionsUtil.GetOrNull(typeof(T), ContainerByAttribute) as BaseEnumContainer<T>;
        }

        private static T GetAttribute<T>()
            where T : BaseEnumAttribute, new()
        {
            // One attribute instance per type is created on first use and then reused.
            return (T)CollectionsUtil.GetOrAdd(typeof(T), AttributeByType, static () => new T());
        }
    }
}
