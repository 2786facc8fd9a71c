/*
 * Regular-expression patterns, each a single character class matching digits or excluded
 * characters.
 */
namespace PrinoNo.CoreLib.Constants
{
    public static class CoreLibRegulars
    {
        public const string Numeric = @"[0-9]";
        public const string NonNumeric = @"[^0-9]";
        public const string NonNumericOrDot = @"[^0-9.]";
        public const string NonAlphanumericOrUnderscore = "[^a-zA-Z0-9_]";
    }
}
