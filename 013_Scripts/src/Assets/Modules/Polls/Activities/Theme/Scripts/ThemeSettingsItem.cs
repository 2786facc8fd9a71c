/*
 * Settings editor for the theme activity: a title, an index offset and a list of themes entered
 * one per line, moved between the UI and Data and sent to the server.
 */
using System;
using TMPro;
using UnityEngine;
using CyveVik.Activities.Modules.Polls.Model.Data.Settings;
using CyveVik.Activities.Screens.Subviews.Activities.Items;
using CyveVik.Core.Systems.Communication;

namespace CyveVik.Activities.Modules.Polls.Components.Items.Settings
{
    public class ThemeSettingsItem : BaseSettingsItem<ThemeSettingsData>
    {
        [SerializeField]
        private TMP_InputField _inputFieldTitle;
 
        [SerializeField]
        private TMP_InputField _inputFieldIndexOffset;

        [SerializeField]
        private TMP_InputField _inputFieldThemes;
        
        
        protected override void Send(Action onSuccess)
        {
            Data.Title = _inputFieldTitle.text;
            // Text that does not parse as an integer keeps the previous IndexOffset.
            if (int.TryParse(_inputFieldIndexOffset.text, out var indexOffset))
                Data.IndexOffset = indexOffset;
            // Blank lines are dropped, so the number of themes equals the number of non-empty
            // lines. The theme index wraps over that count.
            Data.Themes = _inputFieldThemes.text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);

            
            CommunicationSystem.SendServerActivity(Data, onSuccess, Debug.LogException);
        }

        protected override void SetUiFromData()
        {
            _inputFieldTitle.text = Data.Title;
            _inputFieldIndexOffset.text = Data.IndexOffset.ToString();
            _inputFieldThemes.text = string.Join("\n", Data.Themes);
        }
    }
}
