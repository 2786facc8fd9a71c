using System;
using System.Collections.Generic;
using System.Linq;
using CyveVik.Activities.Model.Enumerations;
using CyveVik.Activities.Model.Interfaces;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;

namespace CyveVik.Activities.Model
{
    public static class ActivityEntitiesModel
    {
        public static void RegisterEntity(IActivityEntity entity)
        {
            CheckForDuplicatesIfEditor(entity);
            GetActivitiesIds(entity.GetType()).Add(entity.ActivityId);
            GameEntities.Add(entity);
        }

        public static void UnregisterEntity(IActivityEntity entity)
        {
            GetActivitiesIds(entity.GetType()).Remove(entity.ActivityId);
            GameEntities.Remove(entity);
        }

        public static IEnumerable<int> GetActivitiesIds(ActivityKind kind)
        {
            return GameEntities
                .Where(e => e.ActivityKind == kind)
                .Select(e => e.ActivityId)
                .OrderBy(id => id)
                .ToList();
        }

        public static IEnumerable<int> GetActivitiesIds<T>() where T : class, IActivityEntity, new()
        {
            return GetActivitiesIds(typeof(T));
        }

        // \ Privates: -------------------------------------------------------------------

        private static readonly List<IActivityEntity> GameEntities = new List<IActivityEntity>();
        private static readonly Dictionary<Type, List<int>> IdsByType = new Dictionary<Type, List<int>>();

        private static void CheckForDuplicatesIfEditor(IActivityEntity entity)
        {
#if UNITY_EDITOR
            var isRepeated = GameEntities.Any(e => e.ActivityId == entity.ActivityId && e.ActivityKind == entity.ActivityKind);

            if (isRepeated)
            {
                UnityEngine.Debug.LogError($"Duplicate found: {entity.GetType()} {entity.ActivityId} {entity.ActivityKind}");
            }
#endif
        }

        private static List<int> GetActivitiesIds(Type type)
        {
            return CollectionsUtil.GetOrAddNew(type, IdsByType);
        }
    }
}
