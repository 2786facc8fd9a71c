/*
 * String helpers: mm:ss time text, plus Transform and DeTransform, which pass UTF-8 bytes through
 * BytesUtil and carry the result as Base64 text.
 */
using System;
using System.Text;

namespace PrinoNo.CoreLib.Utils.DotnetOnlyBased {
    public static class StringUtil {
        /// <summary>
        /// Minutes wrap at each hour, so 3725 seconds gives "02:05".
        /// </summary>
        public static string GetTimeMmSs(float seconds) => TimeSpan.FromSeconds(seconds).ToString(@"mm\:ss");

        public static string Transform(string input) =>
                Convert.ToBase64String(BytesUtil.Transform(Encoding.UTF8.GetBytes(input)));

        public static string DeTransform(string input) {
            var bytes = BytesUtil.DeTransform(Convert.FromBase64String(input));
            return Encoding.UTF8.GetString(bytes);
        }

        public static long DeTransformToLong(string input) {
            // Text that does not parse as a long yields 0.
            long.TryParse(DeTransform(input), out var result);
            return result;
        }
    }
}
