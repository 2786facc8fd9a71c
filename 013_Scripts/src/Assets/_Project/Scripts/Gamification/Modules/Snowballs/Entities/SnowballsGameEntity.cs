/*
 * While a game runs, each snowball hit by the local player adds one point to this game's score.
 * When the game stops, the hit handler is removed and the local character's action state is reset
 * to None, so a Throw state set by the module does not persist.
 */
using CyveVik.App.Modules.Character;
using CyveVik.App.Modules.Character.Entities;
using CyveVik.Gamification.Entities.Game;
using CyveVik.Gamification.Model;

namespace CyveVik.Gamification.Modules.Snowballs.Entities
{
    public class SnowballsGameEntity : WithoutSettingsGameEntity
    {
        protected override void StartGameRunning()
        {
            base.StartGameRunning();
            SnowballsGamificationModule.OnHit += HitHandler;
        }

        protected override void FinishGameRunning()
        {
            base.FinishGameRunning();
            CharacterModule.GetMyLocalCharacter()?.CharacterActionState(global::CyveVik.App.Modules.Character.Model.Enumerations.CharacterActionState.None);
            SnowballsGamificationModule.OnHit -= HitHandler;
        }

        private void HitHandler(OtherLocalCharacterEntity character)
        {
            GamesScoresModel.ProcessScoreAdded(GameId, 1);
        }
    }
}
