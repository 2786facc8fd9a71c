/*
 * When a figure-color poll run starts, sends the inspector-configured sprites and colors, this
 * run's start id and the captain role to the polls module.
 */
using System.Collections.Generic;
using UnityEngine;
using CyveVik.Activities.Entities.Activity;
using CyveVik.Activities.Model.Utils;
using CyveVik.Activities.Modules.Polls.Model.Data.Common;
using CyveVik.Activities.Modules.Polls.Model.Data.Settings;
using CyveVik.Core.Model.Users.EnumAttributes;

namespace CyveVik.Activities.Modules.Polls.Entities
{
    public class FigureColorPollActivityEntity : ActivityEntityWithSettings<FigureColorSettingsData>
    {
        [SerializeField]
        private List<Sprite> _sprites;
        [SerializeField]
        private List<Color> _colors;
        [PlayerRoleEnum]
        [SerializeField]
        private int _playerRoleCaptain;


        protected override void StartActivityRunning()
        {
            base.StartActivityRunning();

            var data = new FigureColorPollData
            {
                Sprites = _sprites,
                Colors = _colors,
                ActivityStartId = ActivitiesUtil.GetActivityStartId(ActivityId),
                PlayerRoleCaptain = _playerRoleCaptain
            };
            
            PollsModule.HandleFigureColorStarted(data);
        }
    }
}
