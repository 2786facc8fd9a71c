/*
 * Reads and writes tab-separated rows whose cells may hold line breaks. CreateTsvLine encodes each
 * newline as the marker " \ n ", and ParseTsv splits lines and tabs, then decodes either marker
 * back to a newline.
 */
using System.Collections.Generic;

namespace PrinoNo.ParsingLib.Utils
{
    public static class ParsingUtil
    {
        /// <summary>
        /// Verbatim strings, so each holds a literal backslash and n, not a newline.
        /// </summary>
        const string ConditionalLineDelimiter = @"\n ";
        const string ConditionalLineDelimiterTranslated = @" \ n ";

        public static List<string[]> ParseTsv(string source)
        {
            // An empty source still yields one row with one empty cell, because Split returns at
            // least one element.
            return ParseTsv(source.Split('\n'));
        }

        public static List<string[]> ParseTsv(IEnumerable<string> lines)
        {
            var result = new List<string[]>();
            foreach (var line in lines)
            {
                var cols = line.Split('\t');
                for (int i = 0; i < cols.Length; i++)
                {
                    cols[i] = ApplyConditionalLineDelimiters(cols[i]);
                }
                
                result.Add(cols);
            }
            return result;
        }

        public static string CreateTsvLine(params string[] columns)
        {
            var processed = new string[columns.Length];
            for (int i = 0; i < columns.Length; i++)
            {
                var value = columns[i];
                value = value.Replace("\n", ConditionalLineDelimiterTranslated);
                processed[i] = value;
            }
            return string.Join("\t", processed);
        }

        static string ApplyConditionalLineDelimiters(string value)
        {
            // Both markers decode, so a cell written by CreateTsvLine round-trips to its newline.
            value = value.Replace(ConditionalLineDelimiter, "\n");
            return value.Replace(ConditionalLineDelimiterTranslated, "\n");
        }
    }    
}
