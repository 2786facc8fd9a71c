/*
 * Lists transition modes with explicit numbers, so reordering members leaves their values
 * unchanged.
 */
namespace PrinoNo.ShadersLib.Legacy.Common.Enumerations {
    public enum TransitionMode {
        OutQuart = 3,
        OutCubic = 4,
        OutQuad = 6,
        Linear = 12,
        InQuad = 24,
        InCubic = 36,
        InQuart = 48
    }
}
