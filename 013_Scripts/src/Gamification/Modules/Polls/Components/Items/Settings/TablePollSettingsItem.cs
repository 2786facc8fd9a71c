/*
 * Edits table poll settings and sends them to the server: the number of rows in the table plus the
 * shared multi-select, delay and time-limit fields.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.Core.Systems.Communication;
using CyveVik.Gamification.Screens.Subviews.Games.Items;
using CyveVik.Gamification.Modules.Polls.Model.Data.Settings;

namespace CyveVik.Gamification.Modules.Polls.Components.Items.Settings
{
    /// <summary>
    /// Table poll settings item
    /// </summary>
    public class TablePollSettingsItem : BaseDiagramTableSettingsItem<TablePollSettingsData>
    {
        [SerializeField] TMP_InputField _inputFieldNumInTable;

        protected override void Send(Action onSuccess)
        {
            // Unparsable input keeps the current NumInTable, which TableVisualizerItem uses as the
            // maximum row count.
            if (int.TryParse(_inputFieldNumInTable.text, out var numInTable))
                Data.NumInTable = numInTable;

            // The shared fields are read after NumInTable, so everything is in Data before the
            // single send.
            SetDataFromInputs();

            CommunicationSystem.SendServerShared(Data, onSuccess, Debug.LogException);
        }

        protected override void SetUiFromData()
        {
            _inputFieldNumInTable.text = Data.NumInTable.ToString();

            SetInputsFromData();
        }
    }
}
