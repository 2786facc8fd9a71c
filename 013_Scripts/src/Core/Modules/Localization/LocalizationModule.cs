/*
 * Holds the global localization state: one shared table filled from TSV assets or strings, the
 * list of language names, and the selected language index, with the list and index kept in
 * PlayerPrefs. Init must run before use: it loads the inspector assets and restores the
 * preferences, and until then Localizations is null. ChangeLocalization and ChangeLocalizations
 * save the preferences and raise the events that localizers and dropdowns listen to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CyveVik.Core.Modules.Localization.Constants;
using CyveVik.Core.Modules.Localization.Model.Data;
using CyveVik.Core.Modules.Localization.Model.Utils;
using PrinoNo.AssFramework.Core.Modules;
using PrinoNo.CoreLib.Patterns.Singleton;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;
using PrinoNo.ParsingLib.Utils;

namespace CyveVik.Core.Modules.Localization
{
    public class LocalizationModule : BaseMonoModule<LocalizationModule>
    {
        public static event Action OnLocalizationChanged = () => { };
        public static event Action OnLocalizationsChanged = () => { };

        [SerializeField] private List<TextAsset> _textAssetsLocalizations;

        private static readonly List<TextAsset> AddedLocalizations = new List<TextAsset>();
        private static readonly LocalizationTable LocalizationTable = new LocalizationTable();

        public static int CurrentLocalizationId { get; private set; }
        public static List<string> Localizations { get; private set; }
        public static string CurrentUrlPrefix => LocalizationValues.UrlPrefixes.GetOrFirst(CurrentLocalizationId);

        public static void Init()
        {
            Instance._textAssetsLocalizations.ForEach(AddLocalization);
            RestoreFromPlayerPreferences();
        }

        /// <summary>
        /// Skips an asset that was already added, comparing by reference. The string overload has
        /// no such check, and a repeated id replaces the earlier row.
        /// </summary>
        public static void AddLocalization(TextAsset textAsset)
        {
            if (!AddedLocalizations.Contains(textAsset))
            {
                AddLocalization(textAsset.text);
                AddedLocalizations.Add(textAsset);
            }
        }

        public static void AddLocalization(string text)
        {
            LocalizationUtil.LoadLocalizationTo(LocalizationTable, text);
        }

        /// <summary>
        /// Formats only when arguments are given, so text containing braces is returned as it is.
        /// With arguments, string.Format throws on a malformed placeholder.
        /// </summary>
        public static string GetLocalizationFor(string id, params object[] forFormat)
        {
            var rawText = LocalizationTable.GetLocalization(id, CurrentLocalizationId);

            if (forFormat.Length == 0)
            {
                return rawText;
            }

            return string.Format(rawText, forFormat);
        }

        public static void ChangeLocalization(int localizationId)
        {
            CurrentLocalizationId = localizationId;
            SaveToPlayerPreferences();
            OnLocalizationChanged.Invoke();
        }

        /// <summary>
        /// After saving and notifying, falls back to language 0 when the current index no longer
        /// fits. For example, index 2 with a new list of two names calls ChangeLocalization(0),
        /// which saves again and raises OnLocalizationChanged.
        /// </summary>
        public static void ChangeLocalizations(string localizations)
        {
            SetLocalizationsFrom(localizations);
            SaveToPlayerPreferences();
            OnLocalizationsChanged.Invoke();

            if (CurrentLocalizationId >= Localizations.Count)
            {
                ChangeLocalization(0);
            }
        }

        private static void SaveToPlayerPreferences()
        {
            var localizationsText = ParsingUtil.CreateTsvLine(Localizations.ToArray());
            PlayerPrefs.SetString("Localizations", localizationsText);
            PlayerPrefs.SetInt("Localization", CurrentLocalizationId);
            PlayerPrefs.Save();
        }

        private static void RestoreFromPlayerPreferences()
        {
            // With no saved key, defaults to two tab-separated language names.
            SetLocalizationsFrom(PlayerPrefs.GetString("Localizations",
                "English\tУкраїнська"));
            CurrentLocalizationId = PlayerPrefs.GetInt("Localization", 0);
            // Clamps a saved index that is out of range for the restored list back to 0.
            CurrentLocalizationId = CurrentLocalizationId < Localizations.Count
                ? CurrentLocalizationId
                : 0;
        }

        private static void SetLocalizationsFrom(string localizations)
        {
            // Only the first TSV row is used as the list of names.
            Localizations = new List<string>(ParsingUtil.ParseTsv(localizations)[0]);
        }
    }
}
