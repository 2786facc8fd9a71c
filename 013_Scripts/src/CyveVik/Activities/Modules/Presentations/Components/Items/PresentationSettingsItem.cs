/*
 * Settings row for a presentation activity. It shows the slides URL from the settings data. On
 * send, it copies the edited URL back into the data and posts the data to the server.
 */
using System;
using CyveVik.Activities.Modules.Presentations.Model.Data;
using CyveVik.Activities.Screens.Subviews.Activities.Items;
using CyveVik.Core.Systems.Communication;
using TMPro;
using UnityEngine;
using CyveVik.App.Screens.Common.Attributes;

namespace CyveVik.Activities.Modules.Presentations.Components.Items
{
    public class PresentationSettingsItem : BaseSettingsItem<PresentationSettingsData>
    {
        [TabInspector("Gui")] [SerializeField] private TMP_InputField _inputFieldSlidesUrl;

        protected override void Send(Action onSuccess)
        {
            Data.SlidesUrl = _inputFieldSlidesUrl.text;
            // onSuccess is passed on to the server call, and any exception from that call goes to
            // Debug.LogException.
            CommunicationSystem.SendServerActivity(Data, onSuccess, Debug.LogException);
        }

        protected override void SetUiFromData()
        {
            _inputFieldSlidesUrl.text = Data.SlidesUrl;
        }
    }
}
