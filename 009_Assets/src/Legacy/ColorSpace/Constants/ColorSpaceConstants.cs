/*
 * Holds the shader property names for an HSV range, with minimum and maximum hue, saturation and
 * value, and for two channel selectors. It turns each name into an integer ID once, when the class
 * is first used. ColorSpaceUtil reads and writes materials through these IDs rather than through
 * the strings.
 */
using UnityEngine;

namespace PrinoNo.ShadersLib.Legacy.ColorSpace.Constants {
    public static class ColorSpaceConstants {
        private const string PropertyMinHue = "_MinHue";
        private const string PropertyMinSaturation = "_MinSaturation";
        private const string PropertyMinValue = "_MinValue";
        private const string PropertyMaxHue = "_MaxHue";
        private const string PropertyMaxSaturation = "_MaxSaturation";
        private const string PropertyMaxValue = "_MaxValue";
        private const string PropertyChannelX = "_ChannelX";
        private const string PropertyChannelY = "_ChannelY";
        private const string Min = "Min";
        private const string Max = "Max";
        
        /// <summary>
        /// Shader.PropertyToID gives the same int for a given name for the whole run, so caching it
        /// in a static readonly field saves hashing the string on every material call.
        /// </summary>
        public static readonly int IdMinHue = Shader.PropertyToID(PropertyMinHue);
        public static readonly int IdMinSaturation = Shader.PropertyToID(PropertyMinSaturation);
        public static readonly int IdMinValue = Shader.PropertyToID(PropertyMinValue);
        public static readonly int IdMaxHue = Shader.PropertyToID(PropertyMaxHue);
        public static readonly int IdMaxSaturation = Shader.PropertyToID(PropertyMaxSaturation);
        public static readonly int IdMaxValue = Shader.PropertyToID(PropertyMaxValue);
        public static readonly int IdChannelX = Shader.PropertyToID(PropertyChannelX);
        public static readonly int IdChannelY = Shader.PropertyToID(PropertyChannelY);
    }
}
