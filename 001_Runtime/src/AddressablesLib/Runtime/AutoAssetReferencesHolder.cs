/*
 * Loads every mesh and material reference of the held data when the component is enabled, and
 * releases them when it is disabled, writing the loaded assets into the listed MeshFilters and
 * MeshRenderers. Awake, which Unity runs before OnEnable, builds one completion callback per
 * reference, so the dictionaries are filled before Load looks them up. Each callback applies its
 * asset and reports progress to AssetReferencesModel. Multi-material entries buffer their
 * materials in a per-entry array and apply them together once every slot has arrived. Release
 * clears the components, releases the handles and then notifies the model.
 */
using System;
using System.Collections.Generic;
using PrinoNo.AddressablesLib.Model;
using PrinoNo.AddressablesLib.Model.Data;
using PrinoNo.AddressablesLib.Utils;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace PrinoNo.AddressablesLib.Components
{
    [DisallowMultipleComponent]
    [AddComponentMenu("PrinoNo/Auto" + nameof(AssetReferencesHolder))]
    public class AutoAssetReferencesHolder : AssetReferencesHolder
    {
        /// <summary>
        /// One callback per mesh entry, built once in Awake and reused on every enable; entries
        /// added to the lists after Awake have no key here, and the lookups in Load would throw.
        /// </summary>
        private readonly Dictionary<MeshReferenceData, Action<Mesh>> _actionByMeshReference = new Dictionary<MeshReferenceData, Action<Mesh>>();
        private readonly Dictionary<SingleMaterialReferenceData, Action<Material>> _actionBySingleMaterialReference = new Dictionary<SingleMaterialReferenceData, Action<Material>>();
        /// <summary>
        /// Callback array per multi-material entry, where element i handles _materialReferences[i].
        /// </summary>
        private readonly Dictionary<MultiMaterialReferenceData, Action<Material>[]> _actionsByMultiMaterialReference = new Dictionary<MultiMaterialReferenceData, Action<Material>[]>();
        /// <summary>
        /// Buffer of arrived materials per multi-material entry, sized to its list count; Release
        /// nulls its slots.
        /// </summary>
        private readonly Dictionary<MultiMaterialReferenceData, Material[]> _materialsByMultiMaterialReference = new Dictionary<MultiMaterialReferenceData, Material[]>();
        /// <summary>
        /// Count of arrived materials per multi-material entry. It is reset to 0 when each load
        /// starts, and the key exists only after the first Load.
        /// </summary>
        private readonly Dictionary<MultiMaterialReferenceData, int> _numLoadedByMultiMaterialReference = new Dictionary<MultiMaterialReferenceData, int>();


        private void Awake()
        {
            InitActions();
            InitMaterialCollections();
        }

        private void OnEnable()
        {
            Load();
        }

        private void OnDisable()
        {
            Release();
        }

        private void InitActions()
        {
            InitMeshActions();
            InitSingleMaterialActions();
            InitMultiMaterialActions();
        }

        private void InitMaterialCollections()
        {
            foreach (var referenceData in HolderTarget._multiMaterialReferences)
            {
                _materialsByMultiMaterialReference[referenceData] = new Material[referenceData._materialReferences.Count];
            }
        }

        private void InitMeshActions()
        {
            foreach (var referenceData in HolderTarget._meshReferences)
            {
                _actionByMeshReference[referenceData] = (mesh) =>
                {
                    AssetReferencesUtil.ApplyMesh(mesh, referenceData);
                    AssetReferencesModel.HandleMeshLoaded(HolderTarget);
                };
            }
        }

        private void InitSingleMaterialActions()
        {
            foreach (var referenceData in HolderTarget._singleMaterialReferences)
            {
                _actionBySingleMaterialReference[referenceData] = (material) =>
                {
                    AssetReferencesUtil.ApplySingleMaterial(material, referenceData);
                    AssetReferencesModel.HandleMaterialLoaded(HolderTarget);
                };
            }
        }

        private void InitMultiMaterialActions()
        {
            foreach (var referenceData in HolderTarget._multiMaterialReferences)
            {
                var refs = referenceData._materialReferences;
                var actions = new Action<Material>[refs.Count];
                _actionsByMultiMaterialReference[referenceData] = actions;

                for (int i = 0; i < refs.Count; i++)
                {
                    // The loop variable is copied so that each closure keeps its own slot;
                    // capturing i would leave every callback with the final value refs.Count.
                    int index = i;
                    actions[i] = (material) =>
                    {
                        HandleMultiMaterialLoaded(material, referenceData, index);
                        AssetReferencesModel.HandleMaterialLoaded(HolderTarget);
                    };
                }
            }
        }

        private void HandleMultiMaterialLoaded(Material material, MultiMaterialReferenceData referenceData, int index)
        {
            var materials = _materialsByMultiMaterialReference[referenceData];
            var numLoaded = _numLoadedByMultiMaterialReference[referenceData] + 1;
            _numLoadedByMultiMaterialReference[referenceData] = numLoaded;
            materials[index] = material;
            // With 3 slots, the array is applied only on the third arrival, whatever the order, so
            // renderers never receive a partly filled array.
            if (numLoaded == materials.Length)
            {
                AssetReferencesUtil.ApplyMultiMaterial(materials, referenceData);
            }
        }

        private void Load()
        {
            // The model is told first because a reference whose handle is already done runs its
            // callback synchronously inside LoadAssetAsync, and HandleLoadStarted resets the
            // loaded count to 0.
            AssetReferencesModel.HandleLoadStarted(HolderTarget);
            StartMeshesLoading();
            StartSingleMaterialsLoading();
            StartMultiMaterialsLoading();
        }

        private void StartMeshesLoading()
        {
            foreach (var referenceData in HolderTarget._meshReferences)
            {
                AddressablesUtil.LoadAssetAsync(referenceData._meshReference, gameObject, _actionByMeshReference[referenceData]);
            }
        }

        private void StartSingleMaterialsLoading()
        {
            foreach (var referenceData in HolderTarget._singleMaterialReferences)
            {
                AddressablesUtil.LoadAssetAsync(referenceData._materialReference, gameObject,
                    _actionBySingleMaterialReference[referenceData]);
            }
        }

        private void StartMultiMaterialsLoading()
        {
            foreach (var referenceData in HolderTarget._multiMaterialReferences)
            {
                // Reset before any request, since synchronous completions increment this count
                // immediately.
                _numLoadedByMultiMaterialReference[referenceData] = 0;
                var refs = referenceData._materialReferences;
                for (int i = 0; i < refs.Count; i++)
                {
                    AddressablesUtil.LoadAssetAsync(refs[i], gameObject,
                        _actionsByMultiMaterialReference[referenceData][i]);
                }
            }
        }

        private void Release()
        {
            // Buffers and components are cleared before the handles are released, so nothing keeps
            // pointing at assets that are being released.
            ResetMaterialCollections();
            AssetReferencesUtil.CleanDirectReferences(HolderTarget);
            HolderTarget._meshReferences.ForEach(Release);
            HolderTarget._singleMaterialReferences.ForEach(r => AddressablesUtil.Release(r._materialReference));
            HolderTarget._multiMaterialReferences.ForEach(Release);
            AssetReferencesModel.HandleReleased(HolderTarget);
        }

        private void ResetMaterialCollections()
        {
            foreach (var referenceData in HolderTarget._multiMaterialReferences)
            {
                var materials = _materialsByMultiMaterialReference[referenceData];
                for (int i = 0; i < materials.Length; i++)
                {
                    materials[i] = null;
                }
            }
        }

        private static void Release(MeshReferenceData referenceData)
        {
            AddressablesUtil.Release(referenceData._meshReference);
        }

        /// <summary>
        /// Releases each material reference in the entry's list.
        /// </summary>
        private static void Release(MultiMaterialReferenceData referenceData)
        {
            referenceData._materialReferences.ForEach(AddressablesUtil.Release);
        }
    }
}
