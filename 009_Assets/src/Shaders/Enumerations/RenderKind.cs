/*
 * Lists three render modes numbered 0 to 2, with Opaque as the default value.
 */
namespace PrinoNo.ShadersLib.Enumerations {
    public enum RenderKind {
        Opaque,
        AlphaTest,
        AlphaBlend
    }
}
