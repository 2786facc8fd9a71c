/*
 * Admin settings item for the base flipchart settings. Send copies the leader-role input and the
 * count-results toggle into Data and sends it as server-shared data. SetUiFromData fills the same
 * controls back from Data. Awake sets starting values of 12 and on.
 */
using System;
using CyveVik.Core.Model.Models.EventShared;
using CyveVik.Core.Systems.Communication;
using CyveVik.Gamification.Modules.Flipchart.Components;
using CyveVik.Gamification.Modules.Flipchart.Model.Data;
using CyveVik.Gamification.Screens.Subviews.Games.Items;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyveVik.Gamification.Modules.Flipchart.Components
{
    public class FlipchartBaseGameSettingsItem : BaseGameSettingsItem<FlipchartBaseSettingsData>
    {
        [SerializeField] private TMP_InputField _inputFieldLeaderRole;
        [SerializeField] private Toggle _toggleNeedToCountResults;
        
        protected override void Send(Action onSuccess)
        {
            // Text that is not a number leaves the previous LeaderRoleId in Data unchanged.
            if (int.TryParse(_inputFieldLeaderRole.text, out var leaderRoleId))
                Data.LeaderRoleId = leaderRoleId;
            Data.NeedToCountResults = _toggleNeedToCountResults.isOn;

            // onSuccess runs only when the send succeeds; failures are logged.
            CommunicationSystem.SendServerShared(Data, onSuccess, Debug.LogException, true);
        }

        protected override void SetUiFromData()
        {
            _inputFieldLeaderRole.text = Data.LeaderRoleId.ToString();
            _toggleNeedToCountResults.isOn = Data.NeedToCountResults;
        }

        private void Awake()
        {
            // These starting values stay until SetUiFromData overwrites them with stored settings.
            _inputFieldLeaderRole.text = "12";
            _toggleNeedToCountResults.isOn = true;
        }
    }
}
