/*
 * Lists coloring choices, with None as 0 and therefore the enum's default value.
 */
namespace PrinoNo.ShadersLib.Enumerations {
    public enum ColoringKind {
        None,
        Single,
        Multi,
        MultiAndNonColored
    }
}
