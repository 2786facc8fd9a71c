/*
 * Gathers every addressable reference in the held AssetReferencesData into one flat list: one per
 * mesh entry, one per single-material entry, and one per element of each multi-material list.
 */
using System.Collections.Generic;
using PrinoNo.AddressablesLib.Model.Data;
using PrinoNo.CoreLib.Patterns.DataHolder;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace PrinoNo.AddressablesLib.Components
{
    [DisallowMultipleComponent]
    [AddComponentMenu("PrinoNo/"+ nameof(AssetReferencesHolder))]
    public class AssetReferencesHolder : DataHolder<AssetReferencesData>
    {
        public IEnumerable<AssetReference> GetAllReferences()
        {
            var references = new List<AssetReference>();
            HolderTarget._meshReferences.ForEach(r => references.Add(r._meshReference));
            HolderTarget._singleMaterialReferences.ForEach(r => references.Add(r._materialReference));
            // Multi-material entries add one reference per element, so an entry listing 3
            // materials adds 3.
            HolderTarget._multiMaterialReferences.ForEach(r => r._materialReferences.ForEach(mr =>references.Add(mr)));

            return references;
        }
    }
}
