/*
 * Immutable hue, saturation and value triple, set once in the constructor and read through
 * getter-only properties.
 */
namespace PrinoNo.ShadersLib.Legacy.Common.Data
{
    public class Hsv
    {
        public float Hue { get; }
        public float Saturation { get; }
        public float Value { get; }

        public Hsv(float hue, float saturation, float value)
        {
            Hue = hue;
            Saturation = saturation;
            Value = value;
        }
    }
}
