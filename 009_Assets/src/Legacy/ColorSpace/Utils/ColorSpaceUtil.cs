/*
 * Reads and writes an HSV range and two channel selectors on a Material, using the IDs cached in
 * ColorSpaceConstants. The range getters and setters hand off to SexyShadersUtil, passing the
 * three IDs of either the minimum or the maximum bound. The channel selectors are stored as
 * integer properties and cast to and from HsvChannel here. No method checks its arguments, so null
 * or out-of-range input reaches the material or SexyShadersUtil unchanged.
 */
using PrinoNo.ShadersLib.Legacy.Common.Data;
using PrinoNo.ShadersLib.Legacy.Common.Enumerations;
using PrinoNo.ShadersLib.Legacy.Common.Utils;
using PrinoNo.ShadersLib.Legacy.ColorSpace.Constants;
using UnityEngine;

namespace PrinoNo.ShadersLib.Legacy.ColorSpace.Utils {
    public static class ColorSpaceUtil {
        /// <summary>
        /// Passes the three minimum-bound IDs so SexyShadersUtil can read them back as one Hsv.
        /// </summary>
        public static Hsv GetMinHsv(Material material) {
            return SexyShadersUtil.GetHsv(
                material,
                ColorSpaceConstants.IdMinHue, ColorSpaceConstants.IdMinSaturation, ColorSpaceConstants.IdMinValue
            );
        }

        public static Hsv GetMaxHsv(Material material) {
            return SexyShadersUtil.GetHsv(
                material,
                ColorSpaceConstants.IdMaxHue, ColorSpaceConstants.IdMaxSaturation, ColorSpaceConstants.IdMaxValue
            );
        }

        public static HsvChannel GetChannelX(Material material) {
            // The stored int is cast without a range check, so a value outside 0 to 2 gives an
            // HsvChannel that matches no named member; for example, 5 comes back as (HsvChannel)5.
            return (HsvChannel)material.GetInt(ColorSpaceConstants.IdChannelX);
        }

        public static HsvChannel GetChannelY(Material material) {
            return (HsvChannel)material.GetInt(ColorSpaceConstants.IdChannelY);
        }

        public static void SetChannelX(Material material, HsvChannel channel) {
            // Writes the enum's underlying number, Hue as 0, Saturation as 1 and Value as 2, which
            // GetChannelX casts back the same way.
            material.SetInt(ColorSpaceConstants.IdChannelX, (int)channel);
        }

        public static void SetChannelY(Material material, HsvChannel channel) {
            material.SetInt(ColorSpaceConstants.IdChannelY, (int)channel);
        }

        /// <summary>
        /// Unpacks the Hsv and forwards its three parts with the minimum IDs; the float overload
        /// below does the same without building an Hsv.
        /// </summary>
        public static void SetMinHsv(Material material, Hsv hsv) {
            SexyShadersUtil.SetHsv(
                material,
                hsv.Hue, hsv.Saturation, hsv.Value,
                ColorSpaceConstants.IdMinHue, ColorSpaceConstants.IdMinSaturation, ColorSpaceConstants.IdMinValue
            );
        }

        public static void SetMinHsv(Material material, float hue, float saturation, float value) {
            SexyShadersUtil.SetHsv(
                material,
                hue, saturation, value,
                ColorSpaceConstants.IdMinHue, ColorSpaceConstants.IdMinSaturation, ColorSpaceConstants.IdMinValue
            );
        }

        /// <summary>
        /// Mirrors SetMinHsv but writes to the maximum IDs; nothing here keeps the maximum above
        /// the minimum.
        /// </summary>
        public static void SetMaxHsv(Material material, Hsv hsv) {
            SexyShadersUtil.SetHsv(
                material,
                hsv.Hue, hsv.Saturation, hsv.Value,
                ColorSpaceConstants.IdMaxHue, ColorSpaceConstants.IdMaxSaturation, ColorSpaceConstants.IdMaxValue
            );
        }

        public static void SetMaxHsv(Material material, float hue, float saturation, float value) {
            SexyShadersUtil.SetHsv(
                material,
                hue, saturation, value,
                ColorSpaceConstants.IdMaxHue, ColorSpaceConstants.IdMaxSaturation, ColorSpaceConstants.IdMaxValue
            );
        }
    }
}
