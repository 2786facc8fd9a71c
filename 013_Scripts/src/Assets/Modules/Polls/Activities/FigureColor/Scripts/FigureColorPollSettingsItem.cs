/*
 * Settings editor for the figure-color poll, which exposes only the delay before results are
 * shown.
 */
using System;
using TMPro;
using UnityEngine;
using CyveVik.Activities.Modules.Polls.Model.Data.Settings;
using CyveVik.Activities.Screens.Subviews.Activities.Items;
using CyveVik.Core.Systems.Communication;

namespace CyveVik.Activities.Modules.Polls.Components.Items.Settings
{
    public class FigureColorPollSettingsItem : BaseSettingsItem<FigureColorSettingsData>
    {
        [SerializeField]
        private TMP_InputField _inputFieldDelayBefore;
        
        protected override void Send(Action onSuccess)
        {
            // Text that does not parse as an integer keeps the previous DelayBefore. The data is
            // sent either way.
            if (int.TryParse(_inputFieldDelayBefore.text, out var delayBefore))
                Data.DelayBefore = delayBefore;
            CommunicationSystem.SendServerActivity(Data, onSuccess, Debug.LogException);
        }

        protected override void SetUiFromData()
        {
            _inputFieldDelayBefore.text = Data.DelayBefore.ToString();
        }
    }
}
