/*
 * Edits the figure-color poll settings, here only the DelayBefore value, and sends them to the
 * server.
 */
using System;
using TMPro;
using UnityEngine;
using CyveVik.Core.Systems.Communication;
using CyveVik.Gamification.Screens.Subviews.Games.Items;
using CyveVik.Gamification.Modules.Polls.Model.Data.Settings;

namespace CyveVik.Gamification.Modules.Polls.Components.Items.Settings
{
    /// <summary>
    /// Figure-color poll settings item
    /// </summary>
    public class FigureColorPollSettingsItem : BaseGameSettingsItem<FigureColorSettingsData>
    {
        [SerializeField] TMP_InputField _inputFieldDelayBefore;

        protected override void Send(Action onSuccess)
        {
            // Invalid or blank input keeps the previous DelayBefore, and the data is still sent.
            if (int.TryParse(_inputFieldDelayBefore.text, out var delayBefore))
                Data.DelayBefore = delayBefore;

            CommunicationSystem.SendServerShared(Data, onSuccess, Debug.LogException);
        }

        protected override void SetUiFromData()
        {
            _inputFieldDelayBefore.text = Data.DelayBefore.ToString();
        }
    }
}
