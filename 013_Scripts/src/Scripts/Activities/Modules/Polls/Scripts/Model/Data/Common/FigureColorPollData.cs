/*
 * Runtime input for FigureColorPollPopupSubview: Sprites fill the figure step, Colors fill the
 * color step, and the ids gate the captain role and repeat display.
 */
using System.Collections.Generic;
using UnityEngine;
using CyveVik.Libs.SerializationLib.Enumerations;

namespace CyveVik.Activities.Modules.Polls.Model.Data.Common
{
    public class FigureColorPollData
    {
        public List<Sprite> Sprites { get; set; }
        
        public List<Color> Colors { get; set; }
        
        public long ActivityStartId { get; set; }
        
        public int PlayerRoleCaptain { get; set; }
    }
}
