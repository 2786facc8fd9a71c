/*
 * Base for locally spawned characters, holding the user id, the bound PhotonView and an avatar
 * that is loaded asynchronously from content. InitWith loads the avatar at once for the own
 * character and otherwise queues it in CharacterModule. The seat quad state and the animation
 * state are stored in fields even before the avatar exists, and the load callback replays them
 * once the avatar arrives. Binding and unbinding a PhotonView raise OnBindingStateChanged, and the
 * teleport and seat methods move the separate character transform.
 */
using System;
using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;
using CyveVik.App.Constants;
using CyveVik.App.Modules.Character.Components.Common;
using CyveVik.App.Modules.Character.Components.Common.Features;
using CyveVik.App.Modules.Character.Model.Enumerations;
using CyveVik.Core.Entities;
using CyveVik.Core.Model.Characters.Interfaces;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Model.Users.Interfaces;
using CyveVik.Core.Services.Network.Model.Interfaces;
using CyveVik.Core.Systems.Navigation.Model.Data;
using CyveVik.Core.Systems.Visualization.Components;
using PrinoNo.AddressablesLib.Utils;
using PrinoNo.CoreLib.Utils.UnityBased;
using CyveVik.App.Services.Content;

namespace CyveVik.App.Modules.Character.Entities
{
    public abstract class BaseLocalCharacterEntity : BaseEntity, IUserIdProvider, IPhotonViewProvider, ICharacterAvatarProvider
    {
        public int UserId { get; private set; }
        public PhotonView PhotonView { get; private set; }
        public bool WasAvatarLoaded { get; private set; }
        public GameObject GameObjectAvatar { get; private set; }
        public Animator Animator { get; private set; }

        /// <summary>
        /// Read from _transformCharacter rather than the entity's own transform; CharacterModule's
        /// intersection tests use it.
        /// </summary>
        public Vector3 Position => _transformCharacter.position;
        public Vector3 Forward => _transformCharacter.forward;

        protected bool SitTaken { get; private set; }

        [SerializeField]
        protected CharacterPhotonObserver _characterPhotonObserver;
        [SerializeField]
        protected AnimationPhotonObserver _animationPhotonObserver;
        [SerializeField]
        protected List<BaseFeatureHolder> _featureHolders;
        [SerializeField]
        protected Transform _transformCharacter;

        /// <summary>
        /// The last requested states are kept here so they can be replayed onto the Animator after
        /// a late avatar load.
        /// </summary>
        protected CharacterState CurrentState;
        protected CharacterActionState CurrentActionState;

        /// <summary>
        /// Own versus other is decided by runtime type alone.
        /// </summary>
        private bool IsMine => this is MyLocalCharacterEntity;
        /// <summary>
        /// Stored so that a quad state set before the avatar loads is applied when it arrives.
        /// </summary>
        private int _lastQuadState;
        private CharacterQuadInitializer _characterQuadInitializer;

        public void InitWith(int userId)
        {
            UserId = userId;

            // The own avatar loads right away, while others wait in CharacterModule's queue and
            // are started one per LoadPlannedAvatarIfNeed call.
            if (IsMine)
            {
                LoadAvatar();
            }
            else
            {
                CharacterModule.PlanToLoadAvatar(this);
            }
        }

        public void LoadAvatar()
        {
            LoadAvatarImpl();
        }

        public virtual void BindWith(PhotonView photonView)
        {
            PhotonView = photonView;

            // The observer is reset before binding-change handlers run.
            _characterPhotonObserver.ResetReceivingStarted();

            TryCatchUtil.TryInvoke(OnBindingStateChanged);
        }

        public void Unbind()
        {
            // Only other characters have their features hidden on unbind; the own character keeps
            // them.
            HideFeaturesIfOther();

            PhotonView = null;

            TryCatchUtil.TryInvoke(OnBindingStateChanged);
        }

        public event Action OnBindingStateChanged = () => { };
        public event Action OnAvatarLoaded = () => { };

        public virtual void ApplyTeleported(Pose pose, LocationData locationData)
        {
            PoseUtil.SetPose(_transformCharacter, pose);

            // Parented to the location's transform when that location moves so the character
            // travels with it, and otherwise detached to the scene root.
            _transformCharacter.SetParent(locationData._isMoving ? locationData._transformLocation : null);
        }

        public void ApplyTakeSeat(Pose sitPose)
        {
            PoseUtil.SetPose(_transformCharacter, sitPose);

            SitTaken = true;

            // Quad state 1 marks seated and 0 free; it is stored even when no avatar is loaded
            // yet.
            UpdateQuadState(1);

            UpdateAnimation(CharacterState.SittingA, CharacterActionState.None);
        }

        public void ApplyFreeSeat()
        {
            SitTaken = false;

            UpdateQuadState(0);
        }

        protected virtual void OnDestroy()
        {
            // GameObjectAvatar exists only after a finished load, so the release is skipped
            // otherwise.
            if (WasAvatarLoaded)
            {
                AddressablesUtil.ReleaseAndDestroy(GameObjectAvatar);
            }
        }

        protected virtual void UpdateAnimation(CharacterState state, CharacterActionState actionState)
        {
            CurrentState = state;
            CurrentActionState = actionState;

            // Without an avatar the states are only stored, and LoadAvatarImpl reapplies them
            // later.
            if (WasAvatarLoaded)
            {
                Animator.SetInteger(AnimationParameters.PlayerStateId, (int) state);
                Animator.SetInteger(AnimationParameters.ActionStateId, (int) actionState);
            }
        }

        protected void HideFeatures()
        {
            _featureHolders.SetGameObjectsState(false);
        }

        private void LoadAvatarImpl()
        {
            var avatarData = UsersModel.GetAvatar(UserId);

            // The prefab is picked from the content list by the user's AvatarIndex; the callback
            // runs when the instance is ready.
            AddressablesUtil.InstantiateAsync(ContentService.CharacterAssetsObject._items[avatarData.AvatarIndex]._prefabReference, gameObject, g =>
            {
                GameObjectAvatar = g;

                // Passing false keeps the avatar's local pose, so it sits at the entity's origin
                // rather than keeping its spawn world position.
                GameObjectAvatar.transform.SetParent(transform, false);

                Animator = GameObjectAvatar.GetComponentInChildren<Animator>();

                _characterQuadInitializer = GameObjectAvatar.GetComponentInChildren<CharacterQuadInitializer>();

                _animationPhotonObserver._animator = Animator;

                // Set before replaying quad and animation state so UpdateAnimation actually writes
                // to the new Animator.
                WasAvatarLoaded = true;

                ModifyLodIfMine();

                UpdateQuadState(_lastQuadState);

                UpdateAnimation(CurrentState, CurrentActionState);

                TryCatchUtil.TryInvoke(OnAvatarLoaded);
            });
        }

        private void ModifyLodIfMine()
        {
            if (IsMine)
            {
                var lodGroups = GameObjectAvatar.GetComponentsInChildren<LODGroup>();

                foreach (var lodGroup in lodGroups)
                {
                    var lods = lodGroup.GetLODs();

                    for (var i = 0; i < lods.Length; i++)
                    {
                        // Scaling the transition heights by 0.35 keeps the more detailed levels
                        // until the own avatar is much smaller on screen; e.g. 0.6 becomes 0.21.
                        lods[i].screenRelativeTransitionHeight *= 0.35f;
                    }

                    lodGroup.SetLODs(lods);
                }
            }
        }

        private void UpdateQuadState(int state)
        {
            _lastQuadState = state;

            // Null until an avatar has loaded, or when the avatar has no such component; the state
            // is still kept in _lastQuadState.
            if (_characterQuadInitializer != null)
            {
                _characterQuadInitializer.SetState(state);
            }
        }

        private void HideFeaturesIfOther()
        {
            if (!IsMine)
            {
                HideFeatures();
            }
        }
    }
}
