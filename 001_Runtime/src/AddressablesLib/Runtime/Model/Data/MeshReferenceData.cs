/*
 * Pairs one addressable mesh reference with the MeshFilters whose sharedMesh is set once it loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace PrinoNo.AddressablesLib.Model.Data
{
    [Serializable]
    public class MeshReferenceData
    {
        public AssetReference _meshReference;
        public List<MeshFilter> _meshFilters = new List<MeshFilter>();
    }
}
