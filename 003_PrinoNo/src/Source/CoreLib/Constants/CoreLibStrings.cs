/*
 * The backslash makes the colon literal, giving a minutes:seconds format.
 */
namespace PrinoNo.CoreLib.Constants
{
    public static class CoreLibStrings
    {
        public const string MmSsFormat = "mm\\:ss";
    }
}
