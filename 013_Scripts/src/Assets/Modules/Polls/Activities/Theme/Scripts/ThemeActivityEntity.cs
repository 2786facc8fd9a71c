/*
 * When a theme activity starts, gives the local player a theme chosen by their role among _groups
 * and sends it to the polls module together with the settings title. Players with none of those
 * roles get nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using CyveVik.Activities.Entities.Activity;
using CyveVik.Activities.Modules.Polls.Model.Data.Common;
using CyveVik.Activities.Modules.Polls.Model.Data.Settings;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Model.Users.EnumAttributes;

namespace CyveVik.Activities.Modules.Polls.Entities
{
    public class ThemeActivityEntity : ActivityEntityWithSettings<ThemeSettingsData>
    {
        [PlayerRoleEnum]
        [SerializeField]
        private List<int> _groups;
        
      
        protected override void StartActivityRunning()
        {   
            base.StartActivityRunning();
            
            var currentUserId = UsersModel.CurrentUserId;
            var playerRoleId = UsersModel.GetPlayerRoleFrom(currentUserId, _groups);
            if (playerRoleId == null)
            {
                return;
            }
            
            // The index starts at IndexOffset and is counted from _groups[0]. The modulo then
            // wraps it into the theme list. Example: groups [10,11,12], role 12, offset 1 give 3,
            // which wraps to 0 when there are 3 themes.
            var themeIndex = Settings.IndexOffset + playerRoleId.Value - _groups[0];
            var themes = Settings.Themes;
            var theme = themes[themeIndex % themes.Length];
            
            var data = new ThemeData
            {
                Title = Settings.Title,
                Theme = theme
            };

            PollsModule.StartTheme(data);
        }
    }
}
