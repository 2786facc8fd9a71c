/*
 * Static relay between the snowball launcher and its listeners. Start and finish switch the local
 * character's action state to Throw and back to None, then notify listeners; hits are forwarded
 * with the character that was struck. Each event starts with a no-op handler, so Invoke works
 * without a null check even after every subscriber has left.
 */
using System;
using CyveVik.App.Modules.Character;
using CyveVik.App.Modules.Character.Entities;
using CyveVik.App.Modules.Character.Model.Enumerations;

namespace CyveVik.Gamification.Modules.Snowballs
{
    public class SnowballsGamificationModule : BaseGamificationModule<SnowballsGamificationModule>
    {
        public static event Action OnSnowballProgressStarted = () => { };

        public static event Action OnSnowballProgressFinished = () => { };

        public static event Action<OtherLocalCharacterEntity> OnHit = _ => { };

        public static void ProcessProgressStarted()
        {
            CharacterModule.GetMyLocalCharacter()?.CharacterActionState(CharacterActionState.Throw);
            OnSnowballProgressStarted.Invoke();
        }

        public static void ProcessProgressFinished()
        {
            CharacterModule.GetMyLocalCharacter()?.CharacterActionState(CharacterActionState.None);
            OnSnowballProgressFinished.Invoke();
        }

        public static void ProcessHit(OtherLocalCharacterEntity character)
        {
            OnHit.Invoke(character);
        }
    }
}
