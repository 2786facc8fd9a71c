/*
 * Keeps one inventory per activity id, created on first access, and hands out items only through a
 * read-only interface. Items change only through the init and apply calls. Applying an item raises
 * OnInventoryItemApplied with the activity and item ids.
 */
using System;
using CyveVik.Activities.Model.Data.Inventory;
using CyveVik.Activities.Model.Interfaces;
using System.Collections.Generic;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;

namespace CyveVik.Activities.Model
{
    public static class InventoryModel
    {
        public static event Action<int, int> OnInventoryItemApplied = (activityId, itemId) => { };

        public static IInventoryItemReadonly GetInventoryItem(int activityId, int itemId)
        {
            // Even a read creates an empty inventory for an activity id that has not been seen
            // before.
            return GetOrAddInventoryItem(activityId, itemId);
        }

        public static void InitInventoryItem(int activityId, int itemId, InventoryItemParamsData itemParams)
        {
            GetOrAddInventoryItem(activityId, itemId).Init(itemParams);
        }

        public static void ApplyInventoryItem(int activityId, int itemId)
        {
            GetOrAddInventoryItem(activityId, itemId).Apply();
            // The event fires after Apply returns, so listeners see the applied item. If Apply
            // throws, the event is not raised.
            OnInventoryItemApplied(activityId, itemId);
        }

        // \ Privates: -------------------------------------------------------------------

        private static readonly Dictionary<int, InventoryData> InventoryByActivityId = new Dictionary<int, InventoryData>();

        private static InventoryItemData GetOrAddInventoryItem(int activityId, int itemId)
        {
            return GetInventory(activityId).GetItem(itemId);
        }

        private static InventoryData GetInventory(int activityId)
        {
            return CollectionsUtil.GetOrAddNew(activityId, InventoryByActivityId);
        }
    }
}
