/*
 * Lets a component react to the avatar of the nearest provider found on itself or its parents.
 * Awake resolves the provider and subscribes to its load event, and OnDestroy unsubscribes.
 * Subclasses put their work in ConsumeCharacterAvatar.
 */
using CyveVik.Core.Model.Characters.Interfaces;
using UnityEngine;

namespace CyveVik.Core.Components
{
    public abstract class CharacterAvatarConsumer : MonoBehaviour
    {
        protected ICharacterAvatarProvider AvatarProvider { get; private set; }

        protected virtual void Awake()
        {
            AvatarProvider = GetComponentInParent<ICharacterAvatarProvider>();
            AvatarProvider.OnAvatarLoaded += AvatarLoadedHandler;
        }

        protected virtual void OnEnable()
        {
            if (AvatarProvider.WasAvatarLoaded)
            {
                ConsumeCharacterAvatar();
            }
        }

        protected virtual void OnDestroy()
        {
            if (AvatarProvider != null)
            {
                AvatarProvider.OnAvatarLoaded -= AvatarLoadedHandler;
            }
        }

        private void AvatarLoadedHandler()
        {
            // A load that arrives while the component is disabled is skipped here, and OnEnable's
            // check replays it.
            if (isActiveAndEnabled)
            {
                ConsumeCharacterAvatar();
            }
        }

        protected abstract void ConsumeCharacterAvatar();
    }
}
