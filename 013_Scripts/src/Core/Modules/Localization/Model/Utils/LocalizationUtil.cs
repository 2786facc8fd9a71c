/*
 * Parses TSV text and stores each row under its first cell. A later row with the same id replaces
 * the earlier one.
 */
using CyveVik.Core.Modules.Localization.Model.Data;
using PrinoNo.ParsingLib.Utils;

namespace CyveVik.Core.Modules.Localization.Model.Utils
{
    public static class LocalizationUtil
    {
        public static void LoadLocalizationTo(LocalizationTable localizationTable, string text)
        {
            var localizationsParseTsv = ParsingUtil.ParseTsv(text);
            foreach (string[] row in localizationsParseTsv)
            {
                // Rows with only an id, or with nothing, carry no text and are skipped.
                if (row.Length <= 1)
                {
                    continue;
                }

                string id = row[0];
                localizationTable.AddLocalizationRow(id, row);
            }
        }
    }
}
