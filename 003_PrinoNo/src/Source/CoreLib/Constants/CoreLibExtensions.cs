/*
 * File-extension constants with leading dots, plus TxtWithoutDot for when the dot must be left
 * out.
 */
namespace PrinoNo.CoreLib.Constants
{
    public static class CoreLibExtensions
    {
        public const string Png = ".png";
        public const string Mp4 = ".mp4";
        public const string Json = ".json";
        public const string Plist = ".plist";
        public const string App = ".app";
        public const string Zip = ".zip";
        public const string Mat = ".mat";
        public const string Txt = ".txt";
        public const string TxtWithoutDot = "txt";
    }
}
