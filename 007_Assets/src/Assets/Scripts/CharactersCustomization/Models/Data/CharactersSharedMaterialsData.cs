/*
 * Lazily builds and owns tinted material copies for characters: haircut copies indexed
 * [avatar][color][gradation], and body and head copies indexed [avatar][gradation]. Each getter
 * builds its whole table on the first call, from the serialized source materials and the colors in
 * CustomizedCharactersModel.CharacterColorData. Every later call returns the same instance for the
 * same indices. OnDestroy destroys every copy made. Indices are zero-based and unchecked, so
 * out-of-range values throw.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyveVik.App.Modules.CharactersCustomization.Models.Data
{
    public class CharactersSharedMaterialsData : MonoBehaviour
    {
        [SerializeField] Material[] _haircutMaterials;
        [SerializeField] Material[] _bodyMaterials;
        [SerializeField] Material[] _headMaterials;
        /// <summary>
        /// Number of shades per color; each innermost row has exactly this many entries, and zero
        /// leaves the rows empty.
        /// </summary>
        [SerializeField] int _gradationDepth;

        IReadOnlyList<IReadOnlyList<IReadOnlyList<Material>>> _instantiatedHaircuts;
        IReadOnlyList<IReadOnlyList<Material>> _instantiatedBodies;
        IReadOnlyList<IReadOnlyList<Material>> _instantiatedHeads;

        /// <summary>
        /// Exposed as float so gradation / GradationDepth below divides in floating point instead
        /// of truncating.
        /// </summary>
        public float GradationDepth => _gradationDepth;

        /// <summary>
        /// Copies made with new Material are destroyed here; tables that were never built are still
        /// null and are skipped.
        /// </summary>
        private void OnDestroy()
        {
            if (_instantiatedHaircuts != null)
            {
                foreach (var avatars in _instantiatedHaircuts)
                {
                    foreach (var colors in avatars)
                    {
                        foreach (var material in colors)
                        {
                            Destroy(material);
                        }
                    }
                }
            }

            if (_instantiatedBodies != null)
            {
                foreach (var avatars in _instantiatedBodies)
                {
                    foreach (var material in avatars)
                    {
                        Destroy(material);
                    }
                }
            }

            if (_instantiatedHeads != null)
            {
                foreach (var avatars in _instantiatedHeads)
                {
                    foreach (var material in avatars)
                    {
                        Destroy(material);
                    }
                }
            }
        }

        public Material GetHaircutMaterial(int avatarIndex, int colorIndex, int gradation)
        {
            if (_instantiatedHaircuts == null)
            {
                InstanitateHaircuts();
            }

            // The table is built only once, so later changes to the serialized arrays or color
            // data are not picked up.
            return _instantiatedHaircuts[avatarIndex][colorIndex][gradation];
        }

        public Material GetBodyMaterial(int avatarIndex, int gradation)
        {
            if (_instantiatedBodies == null)
            {
                InstantiateBodies();
            }

            return _instantiatedBodies[avatarIndex][gradation];
        }

        public Material GetHeadMaterial(int avatarIndex, int gradation)
        {
            if (_instantiatedHeads == null)
            {
                InstantiateHeads();
            }

            return _instantiatedHeads[avatarIndex][gradation];
        }

        private void InstanitateHaircuts()
        {
            List<List<List<Material>>> instantiatedHaircuts = new List<List<List<Material>>>();
            CharacterColorData colors = CustomizedCharactersModel.CharacterColorData;
            foreach (Material avatarMaterial in _haircutMaterials)
            {
                List<List<Material>> instantiatedColors = new List<List<Material>>();
                // Each avatar gets the same number of color rows, read from the color data.
                for (int color = 0; color < colors.GetHaircutsColorsCount(); color++)
                {
                    List<Material> instantiatedGradations = new List<Material>();
                    // Gradation runs from 1 to depth inclusive, so with depth 4 the shade
                    // fractions are 0.25, 0.5, 0.75 and 1, and index 0 holds the 0.25 shade.
                    for (float gradation = 1; gradation <= GradationDepth; gradation++)
                    {
                        // Copying the source keeps its shader and settings; only the color is
                        // changed.
                        Material material = new Material(avatarMaterial);
                        material.color = colors.GetHaircutsColor(color, gradation / GradationDepth);
                        // Names use the 1-based gradation, so the material at [c][0] is named
                        // Haircut c-1.
                        material.name = string.Format("Haircut {0}-{1}", color, gradation);
                        instantiatedGradations.Add(material);
                    }

                    instantiatedColors.Add(instantiatedGradations);
                }

                instantiatedHaircuts.Add(instantiatedColors);
            }

            _instantiatedHaircuts = instantiatedHaircuts;
        }

        private void InstantiateBodies()
        {
            List<List<Material>> instantiatedBodies = new List<List<Material>>();
            foreach (Material body in _bodyMaterials)
            {
                instantiatedBodies.Add(GetMaterialsWithBodyColor(body, "Body"));
            }

            _instantiatedBodies = instantiatedBodies;
        }

        private void InstantiateHeads()
        {
            List<List<Material>> instantiatedHeads = new List<List<Material>>();
            foreach (Material head in _headMaterials)
            {
                instantiatedHeads.Add(GetMaterialsWithBodyColor(head, "Head"));
            }

            _instantiatedHeads = instantiatedHeads;
        }

        /// <summary>
        /// Used by both bodies and heads: makes one copy of source per shade of the body color,
        /// tinted by the fraction gradation / depth, with prefix naming the table it belongs to.
        /// </summary>
        private List<Material> GetMaterialsWithBodyColor(Material source, string prefix)
        {
            CharacterColorData colors = CustomizedCharactersModel.CharacterColorData;
            List<Material> instantiatedGradations = new List<Material>();
            for (float gradation = 1; gradation <= GradationDepth; gradation++)
            {
                Material material = new Material(source);
                material.color = colors.GetBodyColorShade(gradation / GradationDepth);
                material.name = string.Format("{0} {1}", prefix, gradation);
                instantiatedGradations.Add(material);
            }

            return instantiatedGradations;
        }
    }
}
