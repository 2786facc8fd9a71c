/*
 * Scores the snowballs activity: while the activity runs, each hit reported by SnowballsModule
 * adds a visual score to this activity's scoreboard.
 */
using CyveVik.App.Modules.Character;
using CyveVik.App.Modules.Character.Entities;
using CyveVik.App.Modules.Character.Model.Enumerations;
using CyveVik.Activities.Entities.Activity;
using CyveVik.Activities.Model;
using CyveVik.Activities.Modules.Snowballs.Model.Data;

namespace CyveVik.Activities.Modules.Snowballs.Entities
{
    public class SnowballsActivityEntity: ActivityEntityWithScoreboard<SnowballsSettingsData>
    {
        #region State

        protected override void StartActivityRunning()
        {
            base.StartActivityRunning();

            SnowballsModule.OnHit += HitHandler;
        }

        protected override void FinishActivityRunning()
        {
            base.FinishActivityRunning();

            // Clears the throwing action state that SnowballsModule puts on the local character
            // when a throw starts, in case the activity ends mid-throw.
            CharacterModule.GetMyLocalCharacter()?.CharacterActionState(CharacterActionState.None);

            SnowballsModule.OnHit -= HitHandler;
        }
        #endregion

        #region Handling

        private void HitHandler(OtherLocalCharacterEntity character)
        {
            ScoreboardModel.AddVisualScore(ActivityId, 1, 0);
        }
        #endregion
    }
}
