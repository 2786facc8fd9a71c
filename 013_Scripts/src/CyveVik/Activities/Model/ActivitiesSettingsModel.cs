/*
 * Static registry that maps activity ids to entities providing a settings prefab, plus thin
 * wrappers over ActivitiesModel for settings data. Settings are read as server data at the fixed
 * index 1, and change notifications go through ActivitiesModel.DataEvents.
 */
using System.Collections.Generic;
using UnityEngine;
using CyveVik.Activities.Model.Data;
using CyveVik.Activities.Model.Interfaces;
using CyveVik.Core.Model.Activities;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;

namespace CyveVik.Activities.Model
{
    public static class ActivitiesSettingsModel
    {
        public static void RegisterEntity(IActivityEntityWithSettings entity)
        {
            // Registering the same ActivityId again replaces the earlier entity instead of
            // throwing.
            EntityByActivityId[entity.ActivityId] = entity;
        }

        public static void UnregisterEntity(int activityId)
        {
            // Removing an id that was never registered does nothing.
            EntityByActivityId.Remove(activityId);
        }

        public static bool CanHaveSettings(int activityId)
        {
            return EntityByActivityId.ContainsKey(activityId);
        }

        public static GameObject GetSettingsPrefab(int activityId)
        {
            // Throws KeyNotFoundException for unregistered ids, so check CanHaveSettings first.
            return EntityByActivityId[activityId].PrefabSettings;
        }

        public static bool HasReceivedSettings(int activityId)
        {
            // Uses the same index 1 as GetSettings, so the two must change together.
            return ActivitiesModel.HasServerData(activityId, 1);
        }

        public static T GetSettings<T>(int activityId) where T : BaseSettingsData, new()
        {
            return ActivitiesModel.GetOrInitServer<T>(activityId, 1);
        }

        public static void AddHandler<T>(System.Action<T> handler) where T : BaseSettingsData, new()
        {
            ActivitiesModel.DataEvents.AddHandler(handler);
        }

        public static void RemoveHandler<T>(System.Action<T> handler) where T : BaseSettingsData, new()
        {
            ActivitiesModel.DataEvents.RemoveHandler(handler);
        }

        // \ Privates: -------------------------------------------------------------------

        private static readonly Dictionary<int, IActivityEntityWithSettings> EntityByActivityId = new Dictionary<int, IActivityEntityWithSettings>();
    }
}
