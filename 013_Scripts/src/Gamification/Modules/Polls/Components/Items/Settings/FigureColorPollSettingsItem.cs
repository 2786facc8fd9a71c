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
            Data.DelayBefore = int.Parse(_inputFieldDelayBefore.text);

            CommunicationSystem.SendServerShared(Data, onSuccess, Debug.LogException);
        }

        protected override void SetUiFromData()
        {
            _inputFieldDelayBefore.text = Data.DelayBefore.ToString();
        }
    }
}
