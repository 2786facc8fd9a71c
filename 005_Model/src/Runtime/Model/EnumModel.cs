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
            ContainerByAttribute[typeof(T)] = container;
        }

        public static void ResetContainer<T>()
            where T : BaseEnumAttribute
        {
            ContainerByAttribute.Remove(typeof(T));
        }

        private static T GetAttribute<T>()
            where T : BaseEnumAttribute, new()
        {
            return (T)CollectionsUtil.GetOrAdd(typeof(T), AttributeByType, static () => new T());
        }
    }
}
