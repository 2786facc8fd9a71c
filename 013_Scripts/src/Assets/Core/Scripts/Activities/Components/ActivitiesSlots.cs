/*
 * Keeps one instance of each prefab that SlotsModel lists for the configured slots id, placed
 * under a container transform. On enable it compares the model's prefab list with the prefabs it
 * already tracks, destroys the instances that are no longer listed and creates the missing ones.
 * It then listens for item added and removed events for its own slots id and registers the slots
 * with the model. On disable it unsubscribes and unregisters but leaves existing instances in
 * place, so the next enable brings them back in line with the model. _prefabs and _itemByPrefab
 * change only in AddPrefab and RemovePrefab, which keep the two in step.
 */
using System.Collections.Generic;
using UnityEngine;
using CyveVik.Activities.Model;
using CyveVik.Activities.Model.EnumAttributes;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;

namespace CyveVik.Activities.Components
{
    public class ActivitiesSlots : MonoBehaviour
    {
        /// <summary>
        /// Unity's object bool test is false for both an unassigned and a destroyed container, so
        /// either case falls back to this component's own transform.
        /// </summary>
        private Transform TransformContainer => !_transformContainer ? transform : _transformContainer;

        private readonly List<GameObject> _prefabs = new ();
        /// <summary>
        /// Maps each prefab to its created instance; key presence is how AddIfNotExist and
        /// RemoveIfExist avoid duplicates and missing entries.
        /// </summary>
        private readonly Dictionary<GameObject, GameObject> _itemByPrefab = new();

        [ActivitiesSlotsEnum]
        [SerializeField]
        private int _slotsId;

        [SerializeField]
        private Transform _transformContainer;

        [SerializeField]
        private bool _addAsFirstSibling;

        private void OnEnable()
        {
            // Existing instances are brought in line with the model before the add and remove
            // events are subscribed.
            RecreateItems();
            AddHandlers();
            SlotsModel.RegisterSlots(_slotsId);
        }

        private void OnDisable()
        {
            RemoveHandlers();
            SlotsModel.UnregisterSlots(_slotsId);
        }

        private void RecreateItems()
        {
            var prefabsFromSlots = SlotsModel.GetItemsPrefabs(_slotsId);
            var prefabsToAdd = prefabsFromSlots.GetAllExcept(_prefabs);
            var prefabsToRemove = _prefabs.GetAllExcept( prefabsFromSlots );

            // Removals run before additions.
            prefabsToRemove.ForEach(RemovePrefab);
            prefabsToAdd.ForEach(AddPrefab);
        }

        private void AddHandlers()
        {
            SlotsModel.OnItemAdded += ItemAddedHandler;
            SlotsModel.OnItemRemoved += ItemRemovedHandler;
        }

        private void RemoveHandlers()
        {
            SlotsModel.OnItemAdded -= ItemAddedHandler;
            SlotsModel.OnItemRemoved -= ItemRemovedHandler;
        }

        private void ItemAddedHandler(int slotsId, GameObject prefab)
        {
            if (_slotsId == slotsId)
                AddIfNotExist(prefab);
        }

        private void ItemRemovedHandler(int slotsId, GameObject prefab)
        {
            if (_slotsId == slotsId)
                RemoveIfExist(prefab);
        }

        private void AddIfNotExist(GameObject prefab)
        {
            if (!_itemByPrefab.ContainsKey(prefab))
                AddPrefab(prefab);
        }

        private void RemoveIfExist(GameObject prefab)
        {
            if (_itemByPrefab.ContainsKey(prefab))
                RemovePrefab(prefab);
        }

        /// <summary>
        /// Callers pass only prefabs that are not yet tracked; a second call for the same prefab
        /// would overwrite the map entry but add the prefab to the list again.
        /// </summary>
        private void AddPrefab(GameObject prefab)
        {
            var item = Instantiate(prefab, TransformContainer);
            _itemByPrefab[prefab] = item;
            _prefabs.Add(prefab);

            if (_addAsFirstSibling)
                item.transform.SetAsFirstSibling();
        }

        private void RemovePrefab(GameObject prefab)
        {
            // The indexer throws if the prefab is not tracked, so callers must check first, as
            // RemoveIfExist does.
            var item = _itemByPrefab[prefab];
            _itemByPrefab.Remove(prefab);
            _prefabs.Remove(prefab);

            Destroy(item);
        }
    }
}
