/*
 * Swaps the avatar Animator's controller for a configured one when the base class calls
 * ConsumeCharacterAvatar, and puts the earlier controller back on disable. The flag pairs each
 * swap with exactly one restore.
 */
using UnityEngine;
using CyveVik.Core.Components;

namespace CyveVik.Activities.Components.Activators
{
    public class AnimatorControllerActivator : CharacterAvatarConsumer
    {
        #region Fields

        [SerializeField] private RuntimeAnimatorController _animatorController;
        
        private RuntimeAnimatorController _previousController;
        
        /// <summary>
        /// While true, _previousController holds the controller to restore. Further consume calls
        /// are ignored, so the saved controller is never overwritten with this component's own.
        /// </summary>
        private bool _wasChanged;

        #endregion



        #region CharacterAvatarConsumer

        protected override void ConsumeCharacterAvatar()
        {
            ChangeControllerIfNeed();
        }

        #endregion



        #region MonoBehaviour

        private void OnDisable()
        {
            RestoreControllerIfNeed();
        }

        #endregion



        #region Main logic

        private void ChangeControllerIfNeed()
        {
            if (!_wasChanged)
            {
                // Saved before the assignment below, because the assignment replaces it on the
                // Animator.
                _previousController = AvatarProvider.Animator.runtimeAnimatorController;
                AvatarProvider.Animator.runtimeAnimatorController = _animatorController;
                _wasChanged = true;
            }
        }
        
        private void RestoreControllerIfNeed()
        {
            if (_wasChanged)
            {
                AvatarProvider.Animator.runtimeAnimatorController = _previousController;
                _wasChanged = false;
            }
        }

        #endregion
    }
}
