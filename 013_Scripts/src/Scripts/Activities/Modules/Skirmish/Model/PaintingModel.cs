/*
 * Caches painted variants of each source material, one per mask, in a static dictionary keyed by
 * material, so renderers sharing a material receive the same variant instances. Variants are
 * created only when the material has a detail mask property with a texture assigned. Each variant
 * copies the material, enables _DETAIL_MULX2 and sets the detail albedo and the mask. Otherwise
 * the list repeats the original material once per mask, keeping indices aligned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CyveVik.Core.Constants;

namespace CyveVik.Activities.Modules.Skirmish.Model
{
    public static class PaintingModel
    {
        private static readonly Dictionary<Material, List<Material>> PaintedByMaterial = new Dictionary<Material, List<Material>>();
        private static int IdAlbedo => ShadersProperties.IdDetailAlbedoMap;
        private static int IdMask => ShadersProperties.IdDetailMask;

        public static List<Material> GetOrInitPainted(Material material, Texture2D detail, List<Texture2D> masks)
        {
            // The cache key is the material alone, so a later call with different detail or masks
            // returns the list built by the first call.
            if (!PaintedByMaterial.ContainsKey(material))
            {
                PaintedByMaterial[material] = InitPainted(material, detail, masks);
            }

            return PaintedByMaterial[material];
        }

        private static List<Material> InitPainted(Material material, Texture detail, IReadOnlyCollection<Texture2D> masks)
        {
            var painted = new List<Material>(masks.Count);

            // Both checks are needed: the shader must expose the mask property and a texture must
            // be assigned to it.
            var hasMask = material.HasProperty(IdMask) && material.GetTexture(IdMask) != null;
            foreach (var mask in masks)
            {
                if (hasMask)
                {
                    var paintedMaterial = new Material(material);
                    paintedMaterial.EnableKeyword("_DETAIL_MULX2");
                    paintedMaterial.SetTexture(IdAlbedo, detail);
                    paintedMaterial.SetTexture(IdMask, mask);
                    painted.Add(paintedMaterial);
                }
                else
                {
                    painted.Add(material);
                }
            }

            return painted;
        }
    }
}
