/*
 * Gives access to a character's avatar object and animator, with a flag and an event for when the
 * avatar has loaded.
 */
using System;
using UnityEngine;

namespace CyveVik.Core.Model.Characters.Interfaces
{
    public interface ICharacterAvatarProvider
    {
        bool WasAvatarLoaded { get; }
        GameObject GameObjectAvatar { get; }
        Animator Animator { get; }

        event Action OnAvatarLoaded;
    }
}
