/*
 * Shows one ranked table row: score, time and a localized name.
 */
using System;
using TMPro;
using UnityEngine;
using CyveVik.Core.Modules.Localization.Components.Localizers;

namespace CyveVik.Gamification.Modules.Polls.Components.Items.Table
{
    /// <summary>
    /// Table rew item
    /// </summary>
    public class TableRowItem : MonoBehaviour
    {
        [SerializeField] TMP_Text _textScore;
        [SerializeField] TMP_Text _textTime;
        [SerializeField] TextMeshProLocalizer _textName;

        public void Set(TableVisualizerItem.TableRowData row)
        {
            // Invariant culture keeps the decimal separator the same under every device locale.
            _textScore.text = row.Score.ToString(System.Globalization.CultureInfo.InvariantCulture);
            // The mm:ss format shows only the minutes and seconds parts, so 75 seconds becomes
            // 01:15 and whole hours are not shown.
            _textTime.text = TimeSpan.FromSeconds(row.Time).ToString("mm\\:ss");
            // The name goes through the localizer as an id rather than as raw text.
            _textName.ChangeId(row.Name);
        }
    }
}
