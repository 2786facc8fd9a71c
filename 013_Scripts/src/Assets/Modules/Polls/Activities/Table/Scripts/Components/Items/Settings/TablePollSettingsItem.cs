/*
 * Settings editor for the table poll: the number of rows to show in the results table, plus the
 * fields shared with the diagram poll.
 */
using System;
using System.Globalization;
using TMPro;
using UnityEngine;
using CyveVik.Activities.Modules.Polls.Model.Data.Settings;
using CyveVik.Core.Systems.Communication;

namespace CyveVik.Activities.Modules.Polls.Components.Items.Settings
{
    public class TablePollSettingsItem : BaseDiagramTableSettingsItem<TablePollSettingsData>
    {
        [SerializeField]
        private TMP_InputField _inputFieldNumInTable;
        
        protected override void Send(Action onSuccess)
        {
            // Parsed with the current culture, matching how SetUiFromData formats it. Invalid text
            // keeps the previous NumInTable.
            if (int.TryParse(_inputFieldNumInTable.text, NumberStyles.Integer, CultureInfo.CurrentCulture, out var numInTable))
                Data.NumInTable = numInTable;
            SetDataFromInputs();
            CommunicationSystem.SendServerActivity(Data, onSuccess, Debug.LogException);
        }

        protected override void SetUiFromData()
        {
            _inputFieldNumInTable.text = Data.NumInTable.ToString(CultureInfo.CurrentCulture);
            SetInputsFromData();
        }
    }
}
