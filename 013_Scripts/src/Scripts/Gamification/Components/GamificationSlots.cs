/*
 * Keeps the children of a container in step with the prefab list that GamificationModel holds for
 * one slots id, creating one instance per prefab. When enabled it first syncs the children with
 * the model's current list and then follows item added and removed events for its own slots id.
 * Disabling only stops the events. The instances stay in place, and the next enable applies just
 * the differences.
 */
using System.Collections.Generic;
using UnityEngine;
using CyveVik.Gamification.Model;
using CyveVik.Gamification.Model.EnumAttributes;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;

namespace CyveVik.Gamification.Components
{
    public class GamificationSlots : MonoBehaviour
    {
        [GamificationSlotsEnum]
        [SerializeField]
        private int _slotsId;
        [SerializeField]
        private Transform _transformContainer;
        [SerializeField]
        private bool _addAsFirstSibling;

        /// <summary>
        /// Prefabs that currently have an instance; it is diffed against the model's list when the
        /// component is re-enabled.
        /// </summary>
        private readonly List<GameObject> _prefabs = new List<GameObject>();
        /// <summary>
        /// Maps each prefab to the instance it produced, so removal can find the exact object to
        /// destroy.
        /// </summary>
        private readonly Dictionary<GameObject, GameObject> _itemByPrefab = new Dictionary<GameObject, GameObject>();

        /// <summary>
        /// With no container assigned, instances are parented under this component's own transform.
        /// </summary>
        private Transform TransformContainer => _transformContainer ? _transformContainer : transform;

        private void OnEnable()
        {
            // Syncing runs before subscribing, so the model's full current list is applied before
            // any single add or remove event is handled.
            RecreateItems();
            AddHandlers();
        }

        private void OnDisable()
        {
            RemoveHandlers();
        }

        /// <summary>
        /// Applies only the difference. For example, with A and B held and a model list of B and C,
        /// A's instance is destroyed, C is instantiated, and B's instance is left alone.
        /// </summary>
        private void RecreateItems()
        {
            var prefabs = GamificationModel.GetItemsPrefabs(_slotsId);
            var prefabsToAdd = prefabs.GetAllExcept(_prefabs);
            var prefabsToRemove = _prefabs.GetAllExcept(prefabs);
            prefabsToRemove.ForEach(RemovePrefab);
            prefabsToAdd.ForEach(AddPrefab);
        }

        private void AddHandlers()
        {
            GamificationModel.OnItemAdded += ItemAddedHandler;
            GamificationModel.OnItemRemoved += ItemRemovedHandler;
        }

        private void RemoveHandlers()
        {
            GamificationModel.OnItemAdded -= ItemAddedHandler;
            GamificationModel.OnItemRemoved -= ItemRemovedHandler;
        }

        private void ItemAddedHandler(int slotsId, GameObject prefab)
        {
            if (_slotsId == slotsId) AddIfNotExist(prefab);
        }

        private void ItemRemovedHandler(int slotsId, GameObject prefab)
        {
            if (_slotsId == slotsId) RemoveIfExist(prefab);
        }

        private void AddIfNotExist(GameObject prefab)
        {
            // Guards against an added event for a prefab that already has an instance, such as one
            // already picked up by RecreateItems.
            if (!_itemByPrefab.ContainsKey(prefab)) AddPrefab(prefab);
        }

        private void RemoveIfExist(GameObject prefab)
        {
            if (_itemByPrefab.ContainsKey(prefab)) RemovePrefab(prefab);
        }

        private void AddPrefab(GameObject prefab)
        {
            var item = Instantiate(prefab, TransformContainer);
            _itemByPrefab[prefab] = item;
            _prefabs.Add(prefab);

            if (_addAsFirstSibling) item.transform.SetAsFirstSibling();
        }

        private void RemovePrefab(GameObject prefab)
        {
            // The lookup and both collection removals happen before Destroy, so the bookkeeping no
            // longer refers to the object being destroyed.
            var item = _itemByPrefab[prefab];
            _itemByPrefab.Remove(prefab);
            _prefabs.Remove(prefab);
            Destroy(item);
        }
    }
}
