/*
 * Scoreboard settings item for the gathering activity that sends its settings data as a server
 * activity message and logs failures; it has no extra UI to fill from the data.
 */
using System;
using TMPro;
using CyveVik.Activities.Modules.Gathering.Model.Data;
using CyveVik.Activities.Screens.Subviews.Activities.Items;
using CyveVik.Core.Constants;
using CyveVik.Core.Systems.Communication;
using UnityEngine;
using UnityEngine.UI;

namespace CyveVik.Activities.Modules.Gathering.Components
{
    public class GatheringSettingsItem : BaseScoreboardSettingsItem<GatheringSettingsData>
    {
        protected override void Send(Action onSuccess)
        {
            CommunicationSystem.SendServerActivity(Data, onSuccess, Debug.LogException);
        }

        protected override void SetUiFromData()
        {
        }
    }
}
