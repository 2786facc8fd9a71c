/*
 * Settings row for a presentation game that edits the slides URL. SetUiFromData copies the URL
 * into the input field, and Send copies it back into Data before sending the settings.
 */
using System;
using TMPro;
using UnityEngine;
using CyveVik.Core.Systems.Communication;
using CyveVik.Gamification.Modules.Presentations.Model.Data;
using CyveVik.Gamification.Screens.Subviews.Games.Items;

namespace CyveVik.Gamification.Modules.Presentations.Components.Items
{
    public class PresentationSettingsItem : BaseGameSettingsItem<PresentationSettingsData>
    {
        [SerializeField] private TMP_InputField _inputFieldSlidesUrl = default;

        protected override void Send(Action onSuccess)
        {
            Data.SlidesUrl = _inputFieldSlidesUrl.text;
            // A send failure is passed to Debug.LogException; onSuccess is handed to the send call
            // as its success callback.
            CommunicationSystem.SendServerShared(Data, onSuccess, Debug.LogException);
        }

        protected override void SetUiFromData()
        {
            _inputFieldSlidesUrl.text = Data.SlidesUrl;
        }
    }
}
