/*
 * Serializable container for the three kinds of reference entries a holder manages.
 * GetNumReferences counts the individual asset references that the model waits for.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrinoNo.AddressablesLib.Model.Data
{
    [Serializable]
    public class AssetReferencesData
    {
        public List<MeshReferenceData> _meshReferences = new List<MeshReferenceData>();
        public List<SingleMaterialReferenceData> _singleMaterialReferences = new List<SingleMaterialReferenceData>();
        public List<MultiMaterialReferenceData> _multiMaterialReferences = new List<MultiMaterialReferenceData>();

        public int GetNumReferences()
        {
            var numMeshReferences = _meshReferences.Count;
            var numSingleMaterialReferences = _singleMaterialReferences.Count;
            // Each multi-material entry counts once per material reference, so lists of 2 and 3
            // contribute 5.
            var numMultiMaterialReferences = _multiMaterialReferences.Sum(r => r._materialReferences.Count);

            return numMeshReferences + numSingleMaterialReferences + numMultiMaterialReferences;
        }
    }
}
