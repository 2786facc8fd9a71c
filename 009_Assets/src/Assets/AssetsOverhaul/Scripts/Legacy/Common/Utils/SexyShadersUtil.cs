/*
 * Reads and writes the HSV-related shader properties of a Material using the IDs from
 * SexyShadersConstants. A single colour is stored as three separate float properties, moved
 * through the shared GetHsv and SetHsv helpers. Lists of colours are packed into vector arrays,
 * one Vector4 per entry, alongside an integer entry count. The two lists share that one count
 * property, so the target list and the deviation list are expected to have the same length. The
 * distance-factor and frame-offset accessors are direct float or int reads and writes.
 */
using System.Collections.Generic;
using UnityEngine;
using PrinoNo.ShadersLib.Legacy.Common.Constants;
using PrinoNo.ShadersLib.Legacy.Common.Data;
using PrinoNo.ShadersLib.Legacy.Common.Enumerations;

namespace PrinoNo.ShadersLib.Legacy.Common.Utils
{
    public static class SexyShadersUtil
    {
        /// <summary>
        /// Reads three independent float properties and bundles them; which properties are read
        /// depends only on the IDs passed in, so the target and deviation accessors both go through
        /// here.
        /// </summary>
        public static Hsv GetHsv(Material material, int idHue, int idSaturation, int idValue)
        {
            var hue = material.GetFloat(idHue);
            var saturation = material.GetFloat(idSaturation);
            var value = material.GetFloat(idValue);

            return new Hsv(hue, saturation, value);
        }        
        
        /// <summary>
        /// Writes hue, saturation and value in that order with no range checks; values are stored
        /// as given.
        /// </summary>
        public static void SetHsv(Material material, float hue, float saturation, float value, int idHue, int idSaturation, int idValue)
        {
            material.SetFloat(idHue, hue);
            material.SetFloat(idSaturation, saturation);
            material.SetFloat(idValue, value);
        }

        public static float GetDistanceFactorOffset(Material material)
        {
            return material.GetFloat(SexyShadersConstants.IdDistanceFactorOffset);
        }

        public static float GetDistanceFactorScale(Material material)
        {
            return material.GetFloat(SexyShadersConstants.IdDistanceFactorScale);
        }

        /// <summary>
        /// The transition is stored as an integer property and cast straight to TransitionMode, so
        /// a stored number with no matching member comes back as an unnamed enum value rather than
        /// failing.
        /// </summary>
        public static TransitionMode GetDistanceFactorTransition(Material material)
        {
            return (TransitionMode)material.GetInt(SexyShadersConstants.IdDistanceFactorTransition);
        }

        public static void SetDistanceFactorOffset(Material material, float offset)
        {
            material.SetFloat(SexyShadersConstants.IdDistanceFactorOffset, offset);
        }

        public static void SetDistanceFactorScale(Material material, float scale)
        {
            material.SetFloat(SexyShadersConstants.IdDistanceFactorScale, scale);
        }

        /// <summary>
        /// Counterpart of GetDistanceFactorTransition: it stores the enum's underlying integer.
        /// </summary>
        public static void SetDistanceFactorTransition(Material material, TransitionMode transitionMode)
        {
            material.SetInt(SexyShadersConstants.IdDistanceFactorTransition, (int)transitionMode);
        }

        public static float GetFrameLeftOffset(Material material)
        {
            return material.GetFloat(SexyShadersConstants.IdFrameLeftOffset);
        }

        public static float GetFrameRightOffset(Material material)
        {
            return material.GetFloat(SexyShadersConstants.IdFrameRightOffset);
        }

        public static float GetFrameBottomOffset(Material material)
        {
            return material.GetFloat(SexyShadersConstants.IdFrameBottomOffset);
        }

        public static float GetFrameTopOffset(Material material)
        {
            return material.GetFloat(SexyShadersConstants.IdFrameTopOffset);
        }

        public static void SetFrameLeftOffset(Material material, float offset)
        {
            material.SetFloat(SexyShadersConstants.IdFrameLeftOffset, offset);
        }

        public static void SetFrameRightOffset(Material material, float offset)
        {
            material.SetFloat(SexyShadersConstants.IdFrameRightOffset, offset);
        }

        public static void SetFrameBottomOffset(Material material, float offset)
        {
            material.SetFloat(SexyShadersConstants.IdFrameBottomOffset, offset);
        }

        public static void SetFrameTopOffset(Material material, float offset)
        {
            material.SetFloat(SexyShadersConstants.IdFrameTopOffset, offset);
        }

        /// <summary>
        /// Returns as many entries as the shared count property says, not as many as the vector
        /// array holds.
        /// </summary>
        public static List<Hsv> GetHsvTargets(Material material)
        {
            return GetHsvList(material, SexyShadersConstants.IdHsvTargets);
        }

        public static List<Hsv> GetMaxDeviationsFromHsvTargets(Material material)
        {
            return GetHsvList(material, SexyShadersConstants.IdMaxDeviationsFromHsvTargets);
        }

        /// <summary>
        /// Also overwrites the shared count with this list's length, which changes how many entries
        /// GetMaxDeviationsFromHsvTargets returns.
        /// </summary>
        public static void SetHsvTargets(Material material, IReadOnlyList<Hsv> hsvList)
        {
            SetHsvList(material, hsvList, SexyShadersConstants.IdHsvTargets);
        }

        public static void SetMaxDeviationsFromHsvTargets(Material material, IReadOnlyList<Hsv> hsvList)
        {
            SetHsvList(material, hsvList, SexyShadersConstants.IdMaxDeviationsFromHsvTargets);
        }
        
        /// <summary>
        /// Uses the count from IdNumHsvTargets whichever array is requested. The count must not
        /// exceed the array length, or array[i] throws; a count of zero gives an empty list. Only
        /// x, y and z of each vector are used, as hue, saturation and value, and w is ignored.
        /// </summary>
        private static List<Hsv> GetHsvList(Material material, int idHsvVectors)
        {
            var num = material.GetInt(SexyShadersConstants.IdNumHsvTargets);
            var array = material.GetVectorArray(idHsvVectors);

            var result = new List<Hsv>();

            for (var i = 0; i < num; i++)
            {
                var vector = array[i];
                
                var hsv = new Hsv(vector.x, vector.y, vector.z);
                
                result.Add(hsv);
            }

            return result;
        }

        /// <summary>
        /// Packs each Hsv into a Vector4, writes the whole array, then records the list length in
        /// the shared count. An empty list gives an empty array and a count of zero. A null list or
        /// null element throws before anything is written.
        /// </summary>
        private static void SetHsvList(Material material, IReadOnlyList<Hsv> hsvList, int idHsvVectors)
        {
            var count = hsvList.Count;
            var array = new Vector4[count];
            
            for (var i = 0; i < count; i++)
            {
                var hsv = hsvList[i];
                
                // The three-argument Vector4 constructor leaves w at zero, so Hsv(0.5, 1, 1) is
                // stored as (0.5, 1, 1, 0).
                var vector = new Vector4(hsv.Hue, hsv.Saturation, hsv.Value);
                
                array[i] = vector;
            }
            
            material.SetVectorArray(idHsvVectors, array);
            // Written after the array, so the count matches the array this call just set.
            material.SetInt(SexyShadersConstants.IdNumHsvTargets, hsvList.Count);
        }
        
        /// <summary>
        /// The target colour lives in three float properties such as _TargetHue, separate from the
        /// HsvTargets vector array.
        /// </summary>
        public static Hsv GetTargetHsv(Material material)
        {
            return GetHsv(material, SexyShadersConstants.IdTargetHue,
                SexyShadersConstants.IdTargetSaturation,
                SexyShadersConstants.IdTargetValue);
        }

        public static Hsv GetMaxDeviationFromTargetHsv(Material material)
        {
            return GetHsv(material, SexyShadersConstants.IdMaxDeviationFromTargetHue,
                SexyShadersConstants.IdMaxDeviationFromTargetSaturation,
                SexyShadersConstants.IdMaxDeviationFromTargetValue);
        }

        public static void SetTargetHsv(Material material, Hsv hsv)
        {
            SetHsv(material, hsv.Hue, hsv.Saturation, hsv.Value, SexyShadersConstants.IdTargetHue,
                SexyShadersConstants.IdTargetSaturation,
                SexyShadersConstants.IdTargetValue);
        }
        
        /// <summary>
        /// Overload for callers holding raw channel values; it writes the same three properties as
        /// the Hsv overload.
        /// </summary>
        public static void SetTargetHsv(Material material, float hue, float saturation, float value)
        {
            SetHsv(material, hue, saturation, value, SexyShadersConstants.IdTargetHue,
                SexyShadersConstants.IdTargetSaturation,
                SexyShadersConstants.IdTargetValue);
        }
        
        public static void SetMaxDeviationFromTargetHsv(Material material, Hsv hsv)
        {
            SetHsv(material, hsv.Hue, hsv.Saturation, hsv.Value, SexyShadersConstants.IdMaxDeviationFromTargetHue,
                SexyShadersConstants.IdMaxDeviationFromTargetSaturation,
                SexyShadersConstants.IdMaxDeviationFromTargetValue);
        }
        
        /// <summary>
        /// Takes the tolerance channels directly and, like SetHsv, does no validation.
        /// </summary>
        public static void SetMaxDeviationFromTargetHsv(Material material, float hue, float saturation, float value)
        {
            SetHsv(material, hue, saturation, value, SexyShadersConstants.IdMaxDeviationFromTargetHue,
                SexyShadersConstants.IdMaxDeviationFromTargetSaturation,
                SexyShadersConstants.IdMaxDeviationFromTargetValue);
        }
    }
}
