/*
 * Makes a target transform follow a humanoid bone of the character avatar on every late update.
 * When the avatar becomes available it picks the first bone in the priority list that the Animator
 * resolves. The late-update callback then copies that bone's pose, or only its position, plus an
 * offset onto the target through PoseUtil. The component is added to PlayerLoopModule on enable
 * and removed on disable, and the bone is cleared at that point so the next consumption searches
 * again.
 */
using UnityEngine;
using CyveVik.Core.Components;
using PrinoNo.AssFramework.App.Modules.PlayerLoop;
using PrinoNo.AssFramework.App.Modules.PlayerLoop.Model.Interfaces;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.Activities.Components.Helpers 
{
    public class BonePoseFollower : CharacterAvatarConsumer, ILateUpdateLooped
    {
        [SerializeField]
        private Transform _transformTarget;
        private Transform _transformBone;
        
        private bool _wasBoneFound;

        [SerializeField]
        private HumanBodyBones[] _bonesPriorities = {HumanBodyBones.RightHand};

        [SerializeField]
        private bool _copyOnlyPosition = true;

        [SerializeField]
        private Vector3 _offset = Vector3.zero;

        protected override void Awake() 
        {
            base.Awake();
            // Without an assigned target the component moves its own transform.
            _transformTarget = _transformTarget == null ? transform : _transformTarget;
        }

        protected override void OnEnable() 
        {
            base.OnEnable();
            PlayerLoopModule.Add(this);
        }

        protected override void ConsumeCharacterAvatar() 
        {
            // The loop stops at the first bone the Animator returns; for example, with {LeftHand,
            // RightHand} and no LeftHand transform, RightHand is used. If a bone is already found,
            // the loop does not run and the earlier bone is kept.
            for (var i = 0; i < _bonesPriorities.Length && !_wasBoneFound; i++)
            {
                var boneType = _bonesPriorities[i];
                _transformBone = AvatarProvider.Animator.GetBoneTransform(boneType);
                _wasBoneFound = _transformBone != null;
            }
        }

        void ILateUpdateLooped.ProcessLateUpdate() 
        {
            // Nothing is copied until a bone is found, for example when no listed bone exists on
            // the avatar.
            if (_wasBoneFound) 
                PoseUtil.CopyPose(_transformTarget, _transformBone, _copyOnlyPosition, _offset);
        }

        private void OnDisable() 
        {
            PlayerLoopModule.Remove(this);
            // Clearing the flag lets the bone search run again after a re-enable; otherwise the
            // loop would be skipped and an old bone transform kept.
            ResetBone();
        }

        private void ResetBone()
        {
            _wasBoneFound = false;
            _transformBone = null;
        }
    }
}
