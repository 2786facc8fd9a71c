/*
 * Static hub for snowball throws. The launcher reports start and finish, the flying snowball
 * reports hits, and each report is raised as a static event for listening entities. Start and
 * finish also switch the local character's action state to Custom0 and back to None.
 */
using System;
using CyveVik.App.Modules.Character;
using CyveVik.App.Modules.Character.Entities;
using CyveVik.App.Modules.Character.Model.Enumerations;
using UnityEngine;

namespace CyveVik.Activities.Modules.Snowballs
{
    public class SnowballsModule: BaseActivitiesModule<SnowballsModule>
    {
        #region Events

        /// <summary>
        /// Empty default handlers let these events be raised without a null check.
        /// </summary>
        public static event Action OnSnowballProgressStarted = () => { };
        public static event Action OnSnowballProgressFinished = () => { };
        public static event Action<OtherLocalCharacterEntity> OnHit = (character) => { };

        #endregion

        #region State

        public static void ProcessProgressStarted()
        {
            CharacterModule.GetMyLocalCharacter()?.CharacterActionState(CharacterActionState.Custom0);
            OnSnowballProgressStarted();
        }

        public static void ProcessProgressFinished()
        {
            CharacterModule.GetMyLocalCharacter()?.CharacterActionState(CharacterActionState.None);
            OnSnowballProgressFinished();
        }

        public static void ProcessHit(OtherLocalCharacterEntity character)
        {
            OnHit(character);
        }

        #endregion
    }
}
