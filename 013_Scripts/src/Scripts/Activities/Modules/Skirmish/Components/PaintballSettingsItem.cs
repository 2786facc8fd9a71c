/*
 * A paintball scoreboard settings item whose Send submits its data to the server as an activity.
 */
using System;
using UnityEngine;
using CyveVik.Activities.Modules.Skirmish.Model.Data;
using CyveVik.Activities.Screens.Subviews.Activities.Items;
using CyveVik.Core.Systems.Communication;

namespace CyveVik.Activities.Modules.Skirmish.Components
{
    public class PaintballSettingsItem : BaseScoreboardSettingsItem<PaintballSettingsData>
    {
        protected override void Send(Action onSuccess)
        {
            // Failures are only logged as exceptions; onSuccess is handed on unchanged.
            CommunicationSystem.SendServerActivity(Data, onSuccess, Debug.LogException);
        }

        protected override void SetUiFromData()
        {
        }
    }
}
