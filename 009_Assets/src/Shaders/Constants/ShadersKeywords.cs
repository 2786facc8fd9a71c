/*
 * Holds shader keyword strings as compile-time constants, grouped as lighting toggles, simple
 * detail, extended detail variants and render modes. Because they are const, other assemblies copy
 * the values into their own code when compiled, so changing a string means rebuilding those users.
 */
namespace PrinoNo.ShadersLib.Constants {
    public static class ShadersKeywords {
        public const string HighlightsAndReflections = "_HIGHLIGHTS_AND_REFLECTIONS";
        public const string SpecularHighlightsOff = "_SPECULARHIGHLIGHTS_OFF";
        public const string EnvironmentReflectionsOff = "_ENVIRONMENTREFLECTIONS_OFF";
        public const string ReceiveShadowsOff = "_RECEIVE_SHADOWS_OFF";
        
        public const string SimpleDetail = "_SIMPLE_DETAIL";
        
        /// <summary>
        /// Four variants, matching by name the four members of ExtendedDetailKind other than None.
        /// </summary>
        public const string ExtendedDetailAlbedo = "_EXTENDED_DETAIL_ALBEDO";
        public const string ExtendedDetailAlbedoNormal = "_EXTENDED_DETAIL_ALBEDO_NORMAL";
        public const string ExtendedDetailAlbedoUniversal = "_EXTENDED_DETAIL_ALBEDO_UNIVERSAL";
        public const string ExtendedDetailAllMaps = "_EXTENDED_DETAIL_ALL_MAPS";
        
        /// <summary>
        /// Three keywords, one named after each RenderKind member.
        /// </summary>
        public const string RenderOpaque = "_RENDER_OPAQUE";
        public const string RenderAlphaTest = "_RENDER_ALPHATEST";
        public const string RenderAlphaBlend = "_RENDER_ALPHABLEND";
    }
}
