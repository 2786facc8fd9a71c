/*
 * Names the three HSV components, numbered 0 to 2 in declaration order.
 */
namespace PrinoNo.ShadersLib.Legacy.Common.Enumerations {
    public enum HsvChannel {
        Hue,
        Saturation,
        Value
    }
}
