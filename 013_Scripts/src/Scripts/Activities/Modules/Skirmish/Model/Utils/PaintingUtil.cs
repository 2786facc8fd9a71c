/*
 * Builds and applies painted material sets for skinned renderers, using the shared variants from
 * PaintingModel.
 */
using System.Collections.Generic;
using UnityEngine;
using CyveVik.Activities.Modules.Skirmish.Model.Data;

namespace CyveVik.Activities.Modules.Skirmish.Model.Utils
{
    public static class PaintingUtil
    {
        /// <summary>
        /// For each renderer and each mask index i, builds an array whose slot j holds the i-th
        /// variant of original material j. Example: two masks and materials [A, B] give the arrays
        /// [A0, B0] and [A1, B1].
        /// </summary>
        public static PaintingData InitFor(IEnumerable<SkinnedMeshRenderer> renderers, Texture2D detail, List<Texture2D> masks)
        {
            var data = new PaintingData();

            foreach (var renderer in renderers)
            {
                var origin = renderer.sharedMaterials;

                var paintedArrays = new List<Material[]>(masks.Count);
                for (var i = 0; i < masks.Count; i++)
                {
                    var materials = new Material[origin.Length];
                    paintedArrays.Add(materials);
                    for (var j = 0; j < origin.Length; j++)
                    {
                        // Repeated calls for the same material hit the cache, so variants are
                        // created once per material, not once per renderer or level.
                        var paintedMaterials = PaintingModel.GetOrInitPainted(origin[j], detail, masks);
                        materials[j] = paintedMaterials[i];
                    }
                }

                data.Add(renderer, origin, paintedArrays);
            }

            return data;
        }

        /// <summary>
        /// Reassigns the originals saved by InitFor, undoing any SwitchTo.
        /// </summary>
        public static void RestoreOrigin(PaintingData data)
        {
            foreach (var paintingRendererData in data.PaintingRenderers)
            {
                paintingRendererData.Renderer.sharedMaterials = paintingRendererData.Origin;
            }
        }

        public static void SwitchTo(int paintingLevel, PaintingData data)
        {
            foreach (var paintingRendererData in data.PaintingRenderers)
            {
                var paintedArrays = paintingRendererData.PaintedArrays;
                // Out-of-range levels snap to the ends: with three arrays, level 5 uses index 2
                // and level -1 uses index 0.
                var index = Mathf.Clamp(paintingLevel, 0, paintedArrays.Count - 1);
                paintingRendererData.Renderer.sharedMaterials = paintingRendererData.PaintedArrays[index];
            }
        }
    }
}
