/*
 * Gives the current user a theme when its game runs, based on which of the configured group roles
 * they hold. The role's distance from the first group, plus the settings' IndexOffset, selects a
 * theme, wrapping around the theme list. Users with none of the roles get no theme.
 */
using System.Collections.Generic;
using UnityEngine;
using CyveVik.Core.Model.Common.EnumAttributes;
using CyveVik.Core.Model.Models.EventShared;
using CyveVik.Core.Model.Models.Users;
using CyveVik.Gamification.Entities.Game;
using CyveVik.Gamification.Modules.Polls.Model.Data.Misc;
using CyveVik.Gamification.Modules.Polls.Model.Data.Settings;

namespace CyveVik.Gamification.Modules.Polls.Entities
{
    public class ThemeGameEntity : ServerSharedSettingsGameEntity<ThemeSettingsData>
    {
        [PlayerRole.PlayerRoleEnum]
        [SerializeField] List<int> _groups;

        protected override void StartGameRunning()
        {
            base.StartGameRunning();

            // Returns the user's role from _groups, or null when they hold none of them.
            int? index = UsersModel.GetPlayerRoleFrom(UsersModel.CurrentUserId, _groups);
            ThemeSettingsData settings = EventSharedModel.GetOrInitServer<ThemeSettingsData>(SettingsDataId);

            if (index.HasValue)
            {
                // Example: groups [10, 11, 12], role 11 and IndexOffset 1 give 1 + 11 - 10 = 2;
                // with two themes, 2 % 2 = 0 picks the first.
                int actualIndex = settings.IndexOffset + index.Value - _groups[0];
                string actualTheme = settings.Themes[actualIndex % settings.Themes.Length];
                PollsModule.StartTheme(new ThemeData {Title = settings.Title, Theme = actualTheme});
            }
        }
    }
}
