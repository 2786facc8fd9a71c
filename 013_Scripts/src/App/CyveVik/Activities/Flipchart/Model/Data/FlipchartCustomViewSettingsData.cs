using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Firebase.Firestore;
using static CyveVik.Activities.Modules.Flipchart.Components.FlipchartCard;
using UnityEngine;

namespace CyveVik.Activities.Modules.Flipchart.Model.Data
{
    /// <summary>
    /// Flipchart settings that add start positions, text keys and background colours for each card,
    /// kept in list order.
    /// </summary>
    [FirestoreData]
    public class FlipchartCustomViewSettingsData : FlipchartBaseSettingsData
    {
        /// <summary> Список последовательных начальных положений карт на экране </summary>
        [FirestoreProperty]
        public List<Position> InitialPositions { get; set; }

        /// <summary> Список ключей локализации текста карт </summary>
        [FirestoreProperty]
        public List<string> CardsLocalizationIds { get; set; }

        /// <summary> Список цветов в формате html для фона карт в строку, разделенные ; и по порядку полей red, green, blue, alpha </summary>
        [FirestoreProperty]
        public List<string> CardsColors { get; set; }
		
        [FirestoreProperty]
        public string CustomQuestionLocalizationKey { get; set; } = string.Empty;
		
        /// <summary>
        /// Reads and writes CardsColors as Color values; a null list maps to null in both
        /// directions.
        /// </summary>
        public List<UnityEngine.Color> CardsColorsParsed
        {
            get => CardsColors?.Select(c =>
            {
                try
                {
                    // Invariant culture is used on both sides, so a comma-decimal locale cannot
                    // split or misparse values. For example, "1;0.5;0;1" parses to Color(1, 0.5,
                    // 0, 1).
                    var args = c.Split(';').Select(p => float.Parse(p, NumberStyles.Float, CultureInfo.InvariantCulture)).ToArray();
                    return new Color(args[0], args[1], args[2], args[3]);
                }
                catch
                {
                    // An entry with fewer than four parts or a bad number falls back to white
                    // instead of failing the whole list.
                    return Color.white;
                }
            }).ToList();
            set => CardsColors = value?.Select(c => FormattableString.Invariant($"{c.r};{c.g};{c.b};{c.a}")).ToList();
        }
    }
}
