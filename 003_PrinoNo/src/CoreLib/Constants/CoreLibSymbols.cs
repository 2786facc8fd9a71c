/*
 * Short string constants for building or splitting text, so callers share one spelling of each
 * symbol.
 */
namespace PrinoNo.CoreLib.Constants
{
    public static class CoreLibSymbols
    {
        /// <summary>
        /// Alpha0 is the digit zero as a string.
        /// </summary>
        public const string Alpha0 = "0";
        public const string Dot = ".";
        public const string Ellipsis = "…";
        public const string Comma = ",";
        public const string Asterisk = "*";
        public const string Slash = "/";
        public const string BackSlash = "\\";
        public const string Colon = ":";
        public const string Semicolon = ";";
        public const string Underscore = "_";
        public const string At = "@";
        public const string Hyphen = "-";
        public const string Plus = "+";
        public const string Space = " ";
        public const string QuotationMark = "\"";
        public const string Ampersand = "&";
        public const string LeftCurlyBracket = "{";
        public const string RightCurlyBracket = "}";
        public const string LeftAngleBracket = "<";
        public const string RightAngleBracket = ">";
        public const string NewLine = "\n";
        public const string Tab = "\t";
        /// <summary>
        /// CarriageReturn is the two-character CR LF sequence, while NewLine is LF alone.
        /// </summary>
        public const string CarriageReturn = "\r\n";
        public const string ColonAndSpace = ": ";
        public const string CommaAndSpace = ", ";
        /// <summary>
        /// Being const, Empty can appear in attribute arguments, switch cases and default parameter
        /// values, where string.Empty cannot.
        /// </summary>
        public const string Empty = "";
    }
}
