/*
 * Fills one row of a poll results table with a score, a formatted time and a name, using the row
 * data that the table visualizer has already built and sorted.
 */
using System.Globalization;
using TMPro;
using UnityEngine;
using CyveVik.Core.Modules.Localization.Components.Localizers;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;

namespace CyveVik.Activities.Modules.Polls.Components.Items.Table
{
    public class TableRowItem : MonoBehaviour
    {
        [SerializeField]
        private TMP_Text _textScore;
        
        [SerializeField]
        private TMP_Text _textTime;
        
        [SerializeField]
        private TextMeshProLocalizer _textName;

        /// <summary>
        /// The score is formatted with the invariant culture, so the decimal separator does not
        /// change with the device locale. The name is handed to the localizer as an id: a team
        /// role's enum name in team mode, otherwise a badge name.
        /// </summary>
        public void Set(TableVisualizerItem.TableRowData row)
        {
            _textScore.text = row.Score.ToString(CultureInfo.InvariantCulture); 
            _textTime.text = StringUtil.GetTimeMmSs(row.Time);
            _textName.ChangeId(row.Name);
        }
    }
}
