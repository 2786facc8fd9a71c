/*
 * Natural string comparison. Strings are split into runs of digits and runs of other characters.
 * Digit runs compare as numbers and text runs compare without regard to case, so "file2" sorts
 * before "file10". The signature fits Comparison<string>, so it can be passed to List.Sort.
 */
using System;
using System.Text.RegularExpressions;

namespace PrinoNo.CoreLib.Utils.DotnetOnlyBased {
    public static class SortUtil {
        public static int CompareAlphanumeric(string x, string y) {
            // An empty string sorts before any non-empty one, and two empty strings are equal.
            if ( x.Length == 0 || y.Length == 0 ) {
                return x.Length.CompareTo(y.Length);
            }

            var xMask = GetAlphanumericMask(x);
            var yMask = GetAlphanumericMask(y);

            return CompareAlphanumeric(x, xMask, 0, y, yMask, 0);
        }

        private static int CompareAlphanumeric(
            string x,
            string xMask,
            int xIndex,
            string y,
            string yMask,
            int yIndex
        ) {
            bool xIsNonFinished;
            bool yIsNonFinished;

            do {
                var xIsNonNumeric = xMask[xIndex].ToString().Equals("_");
                var yIsNonNumeric = yMask[yIndex].ToString().Equals("_");

                // When one run is digits and the other is text, the digit run sorts first, because
                // false compares below true.
                if ( xIsNonNumeric != yIsNonNumeric ) {
                    return xIsNonNumeric.CompareTo(yIsNonNumeric);
                }

                var partCompareResult = CompareAlphanumericParts(
                    x, xMask, ref xIndex,
                    y, yMask, ref yIndex, xIsNonNumeric,
                    out xIsNonFinished,
                    out yIsNonFinished
                );

                if ( partCompareResult != 0 ) {
                    return partCompareResult;
                }
            } while ( xIsNonFinished && yIsNonFinished );

            // All runs matched until at least one string ended; the finished one sorts first, so
            // "abc" comes before "abc1", and equal strings give 0.
            return xIsNonFinished.CompareTo(yIsNonFinished);
        }

        private static int CompareAlphanumericParts(
                string x,
                string xMask,
                ref int xIndex,
                string y,
                string yMask,
                ref int yIndex,
                bool isNonNumeric,
                out bool xIsNonFinished,
                out bool yIsNonFinished
        ) {
            var nextMaskSymbol = isNonNumeric ? "0" : "_";
            var xPart = GetAlphanumericPart(x, xMask, xIndex, nextMaskSymbol);
            var yPart = GetAlphanumericPart(y, yMask, yIndex, nextMaskSymbol);

            xIndex += xPart.Length;
            yIndex += yPart.Length;

            xIsNonFinished = xIndex < x.Length;
            yIsNonFinished = yIndex < y.Length;

            // Leading zeros are ignored, so the runs "07" and "7" are equal; a digit run too long
            // for a long makes long.Parse throw OverflowException.
            return !isNonNumeric
                    ? long.Parse(xPart).CompareTo(long.Parse(yPart))
                    : string.Compare(xPart, yPart, StringComparison.OrdinalIgnoreCase);
        }

        private static string GetAlphanumericPart(string s, string mask, int index, string nextSymbol) {
            // "length" holds the end index, which is the next mask symbol of the other kind or the
            // end of the string. For "ab12" with mask "__00" from index 0, the end is 2 and the
            // part is "ab".
            var nextIndex = mask.IndexOf(nextSymbol, index, StringComparison.Ordinal);
            var length = nextIndex >= 0 ? nextIndex : s.Length;

            return s.Substring(index, length - index);
        }

        private static string GetAlphanumericMask(string s) {
            // Digits become "0", then every other character becomes "_", so "a1b" gives "_0_".
            s = Regex.Replace(s, "[0-9]", "0");
            return Regex.Replace(s, "[^0-9]", "_");
        }
    }
}
