/*
 * Computes a render-queue offset from a material's culling, shadow, highlight and detail settings,
 * so materials of one render kind with different shader variants get different queue values.
 */
using UnityEngine;
using UnityEngine.Rendering;
using PrinoNo.ShadersLib.Constants;
using PrinoNo.ShadersLib.Enumerations;

namespace PrinoNo.ShadersLib.Utils
{
    public static class RenderQueueUtil
    {
        public static int GetOffset(Material material)
        {
            var cull = (CullMode) material.GetFloat(ShadersProperties.IdCull);
            var useShadows = material.GetFloat(ShadersProperties.IdReceiveShadows) > 0f;
            var useHighlightsAndReflections = material.GetFloat(ShadersProperties.IdHighlightsAndReflections) > 0f;
            var useSimpleDetail = material.GetFloat(ShadersProperties.IdUseSimpleDetail) > 0f;
            var extendedDetail = (ExtendedDetailKind) material.GetFloat(ShadersProperties.IdExtendedDetail);

            return GetOffset(cull, useShadows, useHighlightsAndReflections, useSimpleDetail, extendedDetail);
        }

        private static int GetOffset(CullMode cull, bool useShadows, bool useHighlightsAndReflections, bool useSimpleDetail,
            ExtendedDetailKind extendedDetail)
        {
            // Cull contributes 0 to 2 (Back 0, Front 1, Off 2), then shadows 3, highlights 6,
            // simple detail 12 and each step of the extended detail value 24, so distinct
            // combinations give distinct sums. Example: Off, shadows and extended detail 1 give 2
            // + 3 + 24 = 29.
            return (2 - (int) cull)
                   + (useShadows ? 3 : 0)
                   + (useHighlightsAndReflections ? 6 : 0)
                   + (useSimpleDetail ? 12 : 0)
                   + (int) extendedDetail * 24;
        }
    }
}
