/*
 * Holds the prefabs currently placed in each gamification slot and raises OnItemAdded or
 * OnItemRemoved for each prefab that actually changes. AddItems and RemoveItems walk
 * GamificationItemData lists through one shared helper that adds only absent prefabs and removes
 * only present ones.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CyveVik.Gamification.Model.Data;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;

namespace CyveVik.Gamification.Model {
    public static class GamificationModel {
        public static event Action<int, GameObject> OnItemAdded = (slotsId, prefab) => { };
        public static event Action<int, GameObject> OnItemRemoved = (slotsId, prefab) => { };

        private static readonly Dictionary<int, List<GameObject>> PrefabsBySlotsId = new Dictionary<int, List<GameObject>>();


        public static List<GameObject> GetItemsPrefabs(int slotsId) {
            return CollectionsUtil.GetOrAddNew(slotsId, PrefabsBySlotsId);
        }


        public static void AddItems(List<GamificationItemData> gamificationItems) {
            gamificationItems.ForEach(AddItemIfNeed);
        }

        public static void RemoveItems(List<GamificationItemData> gamificationItems) {
            gamificationItems.ForEach(RemoveItemIfNeed);
        }


        private static void AddItemIfNeed(GamificationItemData item) {
            AddOrRemoveItemIfNeed(item, false, OnItemAdded, (list, i) => list.Add(i));
        }

        private static void RemoveItemIfNeed(GamificationItemData item) {
            AddOrRemoveItemIfNeed(item, true, OnItemRemoved, (list, i) => list.Remove(i));
        }

        private static void AddOrRemoveItemIfNeed(GamificationItemData item, bool toRemove, Action<int, GameObject> dispatchAction, Action<List<GameObject>, GameObject> listAction) {
            int slotsId = item._slotsId;
            List<GameObject> prefabs = GetItemsPrefabs(item._slotsId);

            item._prefabs.ForEach(prefab => {
                // A prefab must be absent to be added and present to be removed: adding A to a
                // slot holding [A] does nothing, while adding B gives [A, B] and one OnItemAdded.
                bool needToAddOrRemove = (prefabs.Contains(prefab) == toRemove);
                if (needToAddOrRemove) {
                    prefabs.Remove(prefab);
                    listAction.Invoke(prefabs, prefab);

                    // Events fire after the list is updated, so handlers reading GetItemsPrefabs
                    // see the new contents.
                    dispatchAction.Invoke(slotsId, prefab);
                }
            });
        }
    }
}
