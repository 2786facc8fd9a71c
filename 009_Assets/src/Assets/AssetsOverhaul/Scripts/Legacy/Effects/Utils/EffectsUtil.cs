/*
 * Gets and sets the effects shader properties on a Material by the IDs in EffectsConstants. Each
 * method is a single Material call on one property with no validation, so values pass through
 * unchanged.
 */
using UnityEngine;
using PrinoNo.ShadersLib.Legacy.Common.Enumerations;
using PrinoNo.ShadersLib.Legacy.Effects.Constants;

namespace PrinoNo.ShadersLib.Legacy.Effects.Utils
{
    public static class EffectsUtil
    {
        public static float GetSaturationScale(Material material)
        {
            return material.GetFloat(EffectsConstants.IdSaturationScale);
        }

        public static float GetValueScale(Material material)
        {
            return material.GetFloat(EffectsConstants.IdValueScale);
        }

        public static void SetSaturationScale(Material material, float scale)
        {
            material.SetFloat(EffectsConstants.IdSaturationScale, scale);
        }

        public static void SetValueScale(Material material, float scale)
        {
            material.SetFloat(EffectsConstants.IdValueScale, scale);
        }
        
        /// <summary>
        /// The reference colour is read as a Color property, so it carries four channels, unlike
        /// the single-float scale values.
        /// </summary>
        public static Color GetReferenceColor(Material material)
        {
            return material.GetColor(EffectsConstants.IdReferenceColor);
        }

        public static float GetReferenceFactorOffset(Material material)
        {
            return material.GetFloat(EffectsConstants.IdReferenceFactorOffset);
        }

        public static float GetReferenceFactorScale(Material material)
        {
            return material.GetFloat(EffectsConstants.IdReferenceFactorScale);
        }

        /// <summary>
        /// The mode is stored as an integer property and cast to TransitionMode, so an unmatched
        /// stored number yields an unnamed enum value.
        /// </summary>
        public static TransitionMode GetReferenceFactorTransition(Material material)
        {
            return (TransitionMode)material.GetInt(EffectsConstants.IdReferenceFactorTransition);
        }

        public static void SetReferenceColor(Material material, Color color)
        {
            material.SetColor(EffectsConstants.IdReferenceColor, color);
        }

        public static void SetReferenceFactorOffset(Material material, float offset)
        {
            material.SetFloat(EffectsConstants.IdReferenceFactorOffset, offset);
        }

        public static void SetReferenceFactorScale(Material material, float scale)
        {
            material.SetFloat(EffectsConstants.IdReferenceFactorScale, scale);
        }

        /// <summary>
        /// Writes the enum's underlying integer, the form GetReferenceFactorTransition reads back.
        /// </summary>
        public static void SetReferenceFactorTransition(Material material, TransitionMode transitionMode)
        {
            material.SetInt(EffectsConstants.IdReferenceFactorTransition, (int)transitionMode);
        }
    }
}
