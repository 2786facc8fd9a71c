/*
 * Material keyword and property helpers shared by the shader utilities.
 */
using System.Linq;
using UnityEngine;

namespace PrinoNo.ShadersLib.Utils
{
    public static class ShadersUtil
    {
        /// <summary>
        /// Disables every keyword currently on the material except those named in exceptions,
        /// matched by exact string; with no exceptions, all are disabled.
        /// </summary>
        public static void DisableShaderKeywords(Material material, params string[] exceptions)
        {
            foreach (var keyword in material.shaderKeywords.Where(k => !exceptions.Contains(k)))
            {
                ChangeKeywordState(material, keyword, false);
            }
        }

        public static void ChangeKeywordState(Material material, string keyword, bool isEnabled)
        {
            if (isEnabled)
            {
                material.EnableKeyword(keyword);
            }
            else
            {
                material.DisableKeyword(keyword);
            }
        }

        /// <summary>
        /// When no texture is assigned to texturePropertyId, the dependent float is forced to zero.
        /// Only values above zero are rewritten, so negative values stay as they are and an
        /// existing zero causes no write.
        /// </summary>
        public static void ResetDependentToZeroIfNeed(Material material, int texturePropertyId, int dependentPropertyId)
        {
            if (material.GetTexture(texturePropertyId) == null)
            {
                ResetToZeroIfNot(material, dependentPropertyId);
            }
        }

        private static void ResetToZeroIfNot(Material material, int propertyId)
        {
            if (material.GetFloat(propertyId) > 0f)
            {
                material.SetFloat(propertyId, 0f);
            }
        }
    }
}
