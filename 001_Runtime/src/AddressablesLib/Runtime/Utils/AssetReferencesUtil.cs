/*
 * Writes loaded meshes and materials into the scene components listed by reference entries, and
 * clears them again on release. Assignments go through sharedMesh and sharedMaterial(s), so every
 * listed component points at the same asset.
 */
using PrinoNo.AddressablesLib.Model.Data;
using UnityEngine;

namespace PrinoNo.AddressablesLib.Utils
{
    public static class AssetReferencesUtil
    {
        public static void ApplyMesh(Mesh mesh, MeshReferenceData referenceData)
        {
            referenceData._meshFilters.ForEach(meshFilter => meshFilter.sharedMesh = mesh);
        }

        public static void ApplySingleMaterial(Material material, SingleMaterialReferenceData referenceData)
        {
            referenceData._meshRenderers.ForEach(meshRenderer => meshRenderer.sharedMaterial = material);
        }

        public static void ApplyMultiMaterial(Material[] materials, MultiMaterialReferenceData referenceData)
        {
            referenceData._meshRenderers.ForEach(meshRenderer => meshRenderer.sharedMaterials = materials);
        }

        public static void CleanDirectReferences(AssetReferencesData referenceData)
        {
            referenceData._meshReferences.ForEach(CleanDirectReferences);
            referenceData._singleMaterialReferences.ForEach(CleanDirectReferences);
            referenceData._multiMaterialReferences.ForEach(CleanDirectReferences);
        }

        private static void CleanDirectReferences(MeshReferenceData referenceData)
        {
            referenceData._meshFilters.ForEach(CleanDirectReferences);
        }

        /// <summary>
        /// One overload serves both single and multi-material entries through their shared base
        /// class.
        /// </summary>
        private static void CleanDirectReferences(BaseMaterialReferenceData referenceData)
        {
            referenceData._meshRenderers.ForEach(CleanDirectReferences);
        }

        private static void CleanDirectReferences(MeshFilter meshFilter)
        {
            meshFilter.sharedMesh = null;
        }

        private static void CleanDirectReferences(Renderer meshRenderer)
        {
            // Keeps the slot count but empties every slot, so a renderer with 3 slots ends up with
            // 3 null materials; single-material renderers are cleared the same way.
            meshRenderer.sharedMaterials = new Material[meshRenderer.sharedMaterials.Length];
        }
    }
}
