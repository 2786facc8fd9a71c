/*
 * Runtime input for a questions poll, given to BaseStart by the final, table and matrix popups,
 * with timing, multi-select, team and captain-role options.
 */
using System.Collections.Generic;
using CyveVik.Libs.SerializationLib.Enumerations;

namespace CyveVik.Activities.Modules.Polls.Model.Data.Common
{
    public class QuestionsPollData
    {
        public List<QuestionData> Questions { get; set; }
    
        public long ActivityStartId { get; set; }

        public bool CanSelectMany { get; set; }
    
        public float QuestionTimeLimit { get; set; }
        
        public bool IsForTeam { get; set; }
        
        public int PlayerRoleCaptain { get; set; }
    }
}
