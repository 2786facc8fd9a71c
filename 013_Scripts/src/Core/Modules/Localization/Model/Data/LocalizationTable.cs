/*
 * Maps each id to its whole TSV row: column 0 is the id, and column i+1 holds the text for
 * language i.
 */
using System.Collections.Generic;
using CyveVik.Core.Modules.Localization.Constants;
using CyveVik.Core.Modules.Localization.Model.Data;
using CyveVik.Core.Modules.Localization.Model.Utils;
using PrinoNo.CoreLib.Patterns.Singleton;
using PrinoNo.ParsingLib.Utils;

namespace CyveVik.Core.Modules.Localization.Model.Data
{
    public class LocalizationTable
    {
        private readonly Dictionary<string, string[]> _localizationRowById = new Dictionary<string, string[]>();

        /// <summary>
        /// For example, localizationId 1 reads index 2. A row with only the id and one text has
        /// length 2, so it falls back to index 1, the first language. An unknown id is returned
        /// unchanged.
        /// </summary>
        public string GetLocalization(string id, int localizationId)
        {
            if (_localizationRowById.ContainsKey(id))
            {
                var localizationRow = _localizationRowById[id];
                var correctLocalizationId = localizationId + 1;
                var correctIndex =
                    correctLocalizationId < localizationRow.Length ? correctLocalizationId : 1;
                return localizationRow[correctIndex];
            }

            return id;
        }

        public void AddLocalizationRow(string id, string[] row)
        {
            _localizationRowById[id] = row;
        }
    }
}
