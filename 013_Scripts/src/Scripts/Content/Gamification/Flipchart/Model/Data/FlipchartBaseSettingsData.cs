/*
 * Firestore-serialized flipchart settings. The base class holds a leader role id and a flag for
 * counting results. The derived class adds parallel per-card lists for start position,
 * localization id and color, plus an optional question key. Colors are stored as "r;g;b;a"
 * strings, and CardsColorsParsed converts them in both directions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Firebase.Firestore;
using CyveVik.Gamification.Model.Data;
using CyveVik.Gamification.Modules.Flipchart.Components;
using UnityEngine;

namespace CyveVik.Gamification.Modules.Flipchart.Model.Data
{
    [FirestoreData]
    public class FlipchartBaseSettingsData : BaseSettingsData
    {
        [FirestoreProperty] public int LeaderRoleId { get; set; }
        [FirestoreProperty] public bool NeedToCountResults { get; set; }
    }

    [FirestoreData]
    public class FlipchartCustomViewSettingsData : FlipchartBaseSettingsData
    {
        [FirestoreProperty] public List<FlipchartCard.Position> InitialPositions { get; set; }
        [FirestoreProperty] public List<string> CardsLocalizationIds { get; set; }
        [FirestoreProperty] public string CustomQuestionLocalizationKey { get; set; } = string.Empty;

        /// <summary>
        /// Defaults to null, so CardsColorsParsed also returns null until colors are assigned.
        /// </summary>
        [FirestoreProperty] public List<string> CardsColors { get; set; } = null;

        /// <summary>
        /// Entries line up by index with CardsLocalizationIds and InitialPositions, which readers
        /// index in parallel.
        /// </summary>
        public List<Color> CardsColorsParsed
        {
            get => CardsColors?.Select(c =>
            {
                try
                {
                    // Parsing uses the invariant culture, so "1;0.5;0;1" gives (1, 0.5, 0, 1)
                    // whatever the device locale.
                    float[] parts = c.Split(';').Select(p => float.Parse(p, CultureInfo.InvariantCulture)).ToArray();
                    return new Color(parts[0], parts[1], parts[2], parts[3]);
                }
                catch
                {
                    // A malformed entry, such as fewer than four parts, non-numeric text or a null
                    // string, becomes white and does not fail the whole list.
                    return Color.white;
                }
            }).ToList();
            // Writes with invariant formatting so the getter's parse round-trips. Assigning null
            // sets CardsColors to null.
            set => CardsColors = value?.Select(c => FormattableString.Invariant($"{c.r};{c.g};{c.b};{c.a}")).ToList();
        }
    }
}
