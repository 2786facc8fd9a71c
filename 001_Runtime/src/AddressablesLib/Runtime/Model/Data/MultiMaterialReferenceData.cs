/*
 * An entry whose whole material list is assigned as one array to each listed renderer's
 * sharedMaterials.
 */
using System;
using System.Collections.Generic;
using UnityEngine.AddressableAssets;

namespace PrinoNo.AddressablesLib.Model.Data
{
    [Serializable]
    public class MultiMaterialReferenceData : BaseMaterialReferenceData
    {
        public List<AssetReference> _materialReferences;

        public static SingleMaterialReferenceData ConvertToSingle(MultiMaterialReferenceData data)
        {
            // Keeps only the first material and reuses the same renderer list object; an empty
            // list makes the index throw.
            return new SingleMaterialReferenceData {_materialReference = data._materialReferences[0], _meshRenderers = data._meshRenderers};
        }
    }
}
