/*
 * Holds the full path name of the lit shader as a compile-time constant.
 */
namespace PrinoNo.ShadersLib.Constants {
    public static class ShadersNames {
        public const string PrinoNoLit = "Universal Render Pipeline/PrinoNo/Lit";
    }
}
