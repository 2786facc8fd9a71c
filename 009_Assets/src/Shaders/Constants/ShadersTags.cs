/*
 * Holds two tag names, Queue and RenderType, and three tag values, Opaque, TransparentCutout and
 * Transparent, as compile-time strings.
 */
namespace PrinoNo.ShadersLib.Constants {
    public static class ShadersTags {
        public const string Queue = "Queue";
        public const string RenderType = "RenderType";
        
        public const string ValueOpaque = "Opaque";
        public const string ValueTransparentCutout = "TransparentCutout";
        public const string ValueTransparent = "Transparent";
    }
}
