/*
 * Configures a lit shader's Material from high-level choices: each Change method stores the choice
 * in a float property, switches the matching shader keywords, then recomputes the render queue.
 * UpdateRenderQueue reads the stored render kind back from the material and adds the variant
 * offset from RenderQueueUtil. The property therefore has to be written before the queue is
 * updated, as each method does. Changing the render kind also sets blend factors, depth writing
 * and the RenderType tag. The coloring setters only store a float and leave keywords and queue
 * untouched.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;
using PrinoNo.ShadersLib.Constants;
using PrinoNo.ShadersLib.Enumerations;

namespace PrinoNo.ShadersLib.Utils
{
    public static class PrinoNoLitUtil
    {
        private const int LitRenderQueueOffset = -200;
        
        /// <summary>
        /// Stores 1 or 0 so that RenderQueueUtil, which tests for a value above zero, sees the new
        /// state when the queue is recomputed.
        /// </summary>
        public static void ChangeHighlightsAndReflections(Material material, bool state)
        {
            material.SetFloat(ShadersProperties.IdHighlightsAndReflections, state ? 1f : 0f);
            ShadersUtil.ChangeKeywordState(material, "_HIGHLIGHTS_AND_REFLECTIONS", state);
            UpdateRenderQueue(material);
        }

        public static void ChangeReceiveShadows(Material material, bool state)
        {
            material.SetFloat(ShadersProperties.IdReceiveShadows, state ? 1f : 0f);
            // The keyword is inverted: receiving shadows turns _RECEIVE_SHADOWS_OFF off, and
            // turning shadows off enables it.
            ShadersUtil.ChangeKeywordState(material, "_RECEIVE_SHADOWS_OFF", !state);
            UpdateRenderQueue(material);
        }

        public static void ChangeUseSimpleDetail(Material material, bool state)
        {
            material.SetFloat(ShadersProperties.IdUseSimpleDetail, state ? 1f : 0f);
            ShadersUtil.ChangeKeywordState(material, "_SIMPLE_DETAIL", state);
            UpdateRenderQueue(material);
        }

        public static void ChangeExtendedDetail(Material material, ExtendedDetailKind kind)
        {
            // Each of the four keywords is enabled only for its own kind, so at most one is on;
            // any other kind value leaves all four off.
            material.SetFloat(ShadersProperties.IdExtendedDetail, (float)kind);
            
            ShadersUtil.ChangeKeywordState(material, "_EXTENDED_DETAIL_ALBEDO", kind == ExtendedDetailKind.Albedo);
            ShadersUtil.ChangeKeywordState(material, "_EXTENDED_DETAIL_ALBEDO_NORMAL", kind == ExtendedDetailKind.AlbedoNormal);
            ShadersUtil.ChangeKeywordState(material, "_EXTENDED_DETAIL_ALBEDO_UNIVERSAL", kind == ExtendedDetailKind.AlbedoUniversal);
            ShadersUtil.ChangeKeywordState(material, "_EXTENDED_DETAIL_ALL_MAPS", kind == ExtendedDetailKind.AllMaps);

            UpdateRenderQueue(material);
        }

        public static void ChangeRenderKind(Material material, RenderKind kind)
        {
            material.SetFloat(ShadersProperties.IdRender, (float) kind);
            
            ShadersUtil.ChangeKeywordState(material, "_RENDER_OPAQUE", kind == RenderKind.Opaque);
            ShadersUtil.ChangeKeywordState(material, "_RENDER_ALPHATEST", kind == RenderKind.AlphaTest);
            ShadersUtil.ChangeKeywordState(material, "_RENDER_ALPHABLEND", kind == RenderKind.AlphaBlend);
            // Blend, ZWrite and tag are derived from the passed kind, while UpdateRenderQueue
            // re-reads it from the property written above. An undefined kind throws in
            // UpdateRenderTypeTag after the property, keywords and blend values have been set.
            UpdateBlendAndZWrite(material, kind);
            UpdateRenderTypeTag(material, kind);
            UpdateRenderQueue(material);
        }

        public static void UpdateRenderQueue(Material material)
        {
            var kind = (RenderKind) material.GetFloat(ShadersProperties.IdRender);
            // Example: an Opaque material with offset 29 gets -200 + 2000 + 29 = 1829.
            var queue = GetBaseRenderQueue(kind) + RenderQueueUtil.GetOffset(material);

            material.renderQueue = queue;
        }

        public static void ChangeMainColoring(Material material, ColoringKind kind)
        {
            material.SetFloat(ShadersProperties.IdColoring, (float) kind);
        }

        public static void ChangeSimpleDetailColoring(Material material, ColoringKind kind)
        {
            material.SetFloat(ShadersProperties.IdSimpleDetailColoring, (float) kind);
        }

        public static void ChangeExtendedDetailColoring(Material material, ColoringKind kind)
        {
            material.SetFloat(ShadersProperties.IdExtendedDetailColoring, (float) kind);
        }

        /// <summary>
        /// Only AlphaBlend uses source-alpha blending and turns depth writes off; Opaque and
        /// AlphaTest draw with One/Zero, so the source replaces the destination, with depth writes
        /// on.
        /// </summary>
        private static void UpdateBlendAndZWrite(Material material, RenderKind kind)
        {
            var usesAlpha = kind == RenderKind.AlphaBlend;
            var src = usesAlpha ? BlendMode.SrcAlpha : BlendMode.One;
            var dst = usesAlpha ? BlendMode.OneMinusSrcAlpha : BlendMode.Zero;

            material.SetFloat(ShadersProperties.IdZWrite, usesAlpha ? 0f : 1f); // usesAlpha ? Off : On
            material.SetFloat(ShadersProperties.IdSrcBlend, (float) src);
            material.SetFloat(ShadersProperties.IdDstBlend, (float) dst);
        }

        private static void UpdateRenderTypeTag(Material material, RenderKind kind)
        {
            switch (kind)
            {
                case RenderKind.Opaque:
                    material.SetOverrideTag("RenderType", "Opaque");
                    break;
                case RenderKind.AlphaTest:
                    material.SetOverrideTag("RenderType", "TransparentCutout");
                    break;
                case RenderKind.AlphaBlend:
                    material.SetOverrideTag("RenderType", "Transparent");
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(kind), kind, null);
            }
        }

        /// <summary>
        /// Shifts each standard Unity queue down by 200, giving 1800, 2250 and 2800; the
        /// RenderQueueUtil offset is then added on top.
        /// </summary>
        private static int GetBaseRenderQueue(RenderKind kind)
        {
            switch (kind)
            {
                case RenderKind.Opaque:
                    return -200 + (int) RenderQueue.Geometry;
                case RenderKind.AlphaTest:
                    return -200 + (int) RenderQueue.AlphaTest;
                case RenderKind.AlphaBlend:
                    return -200 + (int) RenderQueue.Transparent;
                default:
                    throw new ArgumentOutOfRangeException(nameof(kind), kind, null);
            }
        }
    }
}
