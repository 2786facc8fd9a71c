/*
 * Editor item for timer settings. SetUiFromData fills four input fields from the settings, and
 * Send copies them back into the same data object and submits it to the server.
 */
using CyveVik.Core.Systems.Communication;
using CyveVik.Activities.Modules.Timer.Model.Data;
using CyveVik.Activities.Screens.Subviews.Activities.Items;
using System;
using UnityEngine;
using TMPro;

namespace CyveVik.Activities.Modules.Timer.Components
{
    public class TimerSettingsItem: BaseSettingsItem<TimerSettingsData>
    {
        [Header("Support")]
        [SerializeField] private TMP_InputField _inputFieldStartTimeCaption;
        [SerializeField] private TMP_InputField _inputFieldEndTimeCaption;
        [SerializeField] private TMP_InputField _inputFieldRunningCaption;
        [SerializeField] private TMP_InputField _inputFieldActiveDurationInSeconds;

        protected override void Send(Action onSuccess)
        {
            // Empty or non-numeric input leaves the previous duration in place instead of failing.
            if (int.TryParse(_inputFieldActiveDurationInSeconds.text, out var activeDurationInSeconds))
                Data.ActiveDurationInSeconds = activeDurationInSeconds;
            Data.OptionalStartCaption = _inputFieldStartTimeCaption.text;
            Data.OptionalEndCaption = _inputFieldEndTimeCaption.text;
            Data.TimerRunningCaption = _inputFieldRunningCaption.text;

            // Errors go to Debug.LogException; onSuccess is passed through unchanged.
            CommunicationSystem.SendServerActivity(Data, onSuccess, Debug.LogException, true);
        }

        protected override void SetUiFromData()
        {
            _inputFieldStartTimeCaption.text = Data.OptionalStartCaption;
            _inputFieldEndTimeCaption.text = Data.OptionalEndCaption;
            _inputFieldRunningCaption.text = Data.TimerRunningCaption;
            _inputFieldActiveDurationInSeconds.text = Data.ActiveDurationInSeconds.ToString();
        }
    }
}
