/*
 * Edits theme settings and sends them to the server: a title, an index offset and a list of themes
 * entered one per line. ThemeGameEntity picks each player's theme from these values using the
 * player's group role and the offset.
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
    /// Theme settings item
    /// </summary>
    public class ThemeSettingsItem : BaseGameSettingsItem<ThemeSettingsData>
    {
        [SerializeField] TMP_InputField _inputFieldTitle;
        [SerializeField] TMP_InputField _inputFieldIndexOffset;
        [SerializeField] TMP_InputField _inputFieldThemes;

        protected override void Send(Action onSuccess)
        {
            Data.Title = _inputFieldTitle.text;
            // A non-integer offset keeps the previous IndexOffset while the other fields still
            // update.
            if (int.TryParse(_inputFieldIndexOffset.text, out var indexOffset))
                Data.IndexOffset = indexOffset;
            // Each line is one theme; ThemeGameEntity wraps its computed index by Themes.Length,
            // so the line count sets how many distinct themes are handed out.
            Data.Themes = _inputFieldThemes.text.Split('\n');

            CommunicationSystem.SendServerShared(Data, onSuccess, Debug.LogException);
        }

        protected override void SetUiFromData()
        {
            _inputFieldTitle.text = Data.Title;
            _inputFieldIndexOffset.text = Data.IndexOffset.ToString();
            _inputFieldThemes.text = string.Join("\n", Data.Themes);
        }
    }
}
