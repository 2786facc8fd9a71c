/*
 * Keeps, per slots id, a list of prefabs to show and a count of registered slot holders. Adding or
 * removing SlotsData items updates those lists and raises OnItemAdded or OnItemRemoved for each
 * prefab that actually changed. Registering or unregistering a holder raises
 * OnAvailableSlotsChanged whenever the new count is 0 or 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CyveVik.Activities.Model.Data;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;

namespace CyveVik.Activities.Model
{
    public static class SlotsModel
    {
        public static event Action<int, GameObject> OnItemAdded = (slotsId, prefab) => { };
        public static event Action<int, GameObject> OnItemRemoved = (slotsId, prefab) => { };
        public static event Action OnAvailableSlotsChanged = () => { };

        public static List<GameObject> GetItemsPrefabs(int slotsId)
        {
            // Returns the live list and creates an empty one on the first request, so callers see
            // later additions.
            return CollectionsUtil.GetOrAddNew(slotsId, PrefabsBySlotsId);
        }

        public static void AddItems(List<SlotsData> items)
        {
            items.ForEach(AddItemIfNeed);
        }

        public static void RemoveItems(List<SlotsData> items)
        {
            items.ForEach(RemoveItemIfNeed);
        }

        public static void RegisterSlots(int slotsId)
        {
            var num = GetNumSlots(slotsId);
            // Holders are counted, so two registrations need two unregistrations before the slots
            // become unavailable.
            ChangeNumSlotsAndDispatchIfNeed(slotsId, num + 1);
        }

        public static void UnregisterSlots(int slotsId)
        {
            var num = GetNumSlots(slotsId);
            ChangeNumSlotsAndDispatchIfNeed(slotsId, num - 1);
        }

        public static bool AreSlotsAvailable(int slotsId)
        {
            return GetNumSlots(slotsId) > 0;
        }

        // \ Privates: -------------------------------------------------------------------

        private static readonly Dictionary<int, List<GameObject>> PrefabsBySlotsId = new Dictionary<int, List<GameObject>>();
        private static readonly Dictionary<int, int> NumSlotsById = new Dictionary<int, int>();

        private static int GetNumSlots(int slotsId)
        {
            return CollectionsUtil.GetOrDefault(slotsId, NumSlotsById);
        }

        private static void ChangeNumSlotsAndDispatchIfNeed(int slotsId, int num)
        {
            NumSlotsById[slotsId] = num;

            // Fires whenever the new count is 0 or 1. For example, 0 to 1, 1 to 0 and 2 to 1 all
            // fire, while 1 to 2 does not.
            if (num == 0 || num == 1)
            {
                OnAvailableSlotsChanged();
            }
        }

        private static void AddItemIfNeed(SlotsData item)
        {
            AddOrRemoveItemIfNeed(item, false, OnItemAdded, (list, i) => list.Add(i));
        }

        private static void RemoveItemIfNeed(SlotsData item)
        {
            AddOrRemoveItemIfNeed(item, true, OnItemRemoved, (list, i) => list.Remove(i));
        }

        private static void AddOrRemoveItemIfNeed(SlotsData item, bool toRemove, Action<int, GameObject> dispatchAction, Action<List<GameObject>, GameObject> listAction)
        {
            var slotsId = item._slotsId;
            var prefabs = item._prefabs;
            var list = GetItemsPrefabs(item._slotsId);

            prefabs.ForEach(prefab =>
            {
                // Adds only prefabs not already in the list and removes only prefabs that are
                // present. No event fires for skipped prefabs.
                if (list.Contains(prefab) == toRemove)
                {
                    list.Remove(prefab);
                    listAction(list, prefab);
                    // Fires once per changed prefab, after the list has been updated.
                    dispatchAction(slotsId, prefab);
                }
            });
        }
    }
}
