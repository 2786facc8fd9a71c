/*
 * Lists five blend choices, with Default as 0 and the others 1 to 4 in declaration order.
 */
namespace PrinoNo.ShadersLib.Enumerations {
    public enum BlendingKind {
        Default,
        Multiply,
        Screen,
        HardLight,
        Overlay
    }
}
