/*
 * Settings item for snowball scoreboard settings. Send posts Data through CommunicationSystem,
 * with onSuccess as the success callback and Debug.LogException as the failure callback, and
 * SetUiFromData does nothing.
 */
using System;
using UnityEngine;
using CyveVik.Activities.Modules.Snowballs.Model.Data;
using CyveVik.Activities.Screens.Subviews.Activities.Items;
using CyveVik.Core.Systems.Communication;

namespace CyveVik.Activities.Modules.Snowballs.Components
{
    public class SnowballsSettingsItem : BaseScoreboardSettingsItem<SnowballsSettingsData>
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
