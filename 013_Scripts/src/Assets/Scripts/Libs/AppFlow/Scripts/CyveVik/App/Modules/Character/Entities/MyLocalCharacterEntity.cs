/*
 * Drives the player's own character by turning mover input events, floor gaze taps, seats, dances
 * and features into rigidbody motion, nav mesh walking and animation states, and it sends seating
 * changes over the network. Awake subscribes to events, and OnDestroy removes the navigation and
 * gaze subscriptions. Each physics step either steers the nav mesh agent while it is enabled or
 * switches between walking and running to match input, then frees the seat if the state has left
 * SittingA. _characterStateAfterJump carries the state that the jump timer restores, and movement
 * handlers update it while the character is in the air.
 */
using Photon.Pun;
using System;
using UnityEngine;
using UnityEngine.AI;
using CyveVik.App.Model.Eye;
using CyveVik.App.Model.Eye.Enumerations;
using CyveVik.App.Model.GazeTrigger;
using CyveVik.App.Model.GazeTrigger.Interfaces;
using CyveVik.App.Modules.Character.Components.Common.Features;
using CyveVik.App.Modules.Character.Components.My.Moving;
using CyveVik.App.Modules.Character.Components.My.Spin;
using CyveVik.App.Modules.Character.Components.My.Watching;
using CyveVik.App.Modules.Character.Model.Enumerations;
using CyveVik.App.Modules.Input;
using CyveVik.App.Modules.Input.Model.Data;
using CyveVik.App.Systems.GazeTriggering.Components;
using CyveVik.Core.Model.Cameras;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Model.Users.Data;
using CyveVik.Core.Modules.Loadings.Components;
using CyveVik.Core.Systems.Communication;
using CyveVik.Core.Systems.Navigation;
using CyveVik.Libs.SerializationLib.Data.Common;
using CyveVik.Libs.SerializationLib.Enumerations;
using PrinoNo.AssFramework.App.Modules.PlayerLoop;
using PrinoNo.ConfigLib.Model;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.App.Modules.Character.Entities
{
    /// <summary>
    /// Entity of local character based on the player
    /// </summary>
    public class MyLocalCharacterEntity : BaseLocalCharacterEntity
    {
        [SerializeField]
        protected Rigidbody _rigidbody = default;
        [SerializeField]
        private NavMeshAgent _navMeshAgent = default;
        [SerializeField]
        private Watcher _watcher = default;
        [SerializeField]
        private Mover _mover = default;
        [SerializeField]
        private HeadSpinner _headSpinner = default;
        [SerializeField]
        private SelfieFeatureHolder _selfieFeatureHolder = default;
        [SerializeField]
        private float _maxDistanceToDestination = .3f;

        /// <summary>
        /// Holds the state to resume when the jump timer fires. Movement requests made mid-jump
        /// overwrite it, so the character lands into the most recent request.
        /// </summary>
        private CharacterState _characterStateAfterJump = default;

        public SelfieFeatureHolder.IManager SelfieManager => _selfieFeatureHolder;

        private static InputConfigData Config => ConfigModel.GetConfig<InputConfigData>();

        public override void BindWith(PhotonView photonView)
        {
            base.BindWith(photonView);

            // Sets the interest group right after binding, so the view starts in the current
            // area's group instead of waiting for the next area change.
            UpdatePhotonViewGroup();
        }

        public override void ApplyTeleported(Pose pose, CyveVik.Core.Systems.Navigation.Model.Data.LocationData locationData)
        {
            base.ApplyTeleported(pose, locationData);

            // Resets to Idle, resets the eye mode and stops any nav mesh walk, so a floor
            // destination chosen before the teleport is dropped.
            UpdateAnimation(CharacterState.Idle, CurrentActionState);
            EyeModel.ResetMode();
            DisableAgentIfEnabled();
        }

        public void ChangeThirdPersonPovEnabled(bool isThirdPersonPov)
        {
            _watcher.SetThirdPersonPovEnabled(isThirdPersonPov);
        }

        public void OverrideThirdPersonReference(Pose localPose)
        {
            _watcher.OverrideThirdPersonReference(localPose);
        }

        public void RestoreDefaultThirdPersonReference()
        {
            _watcher.RestoreDefaultThirdPersonReference();
        }

        public void TakeSeat(Transform transformSitPosition)
        {
            Pose sitPose = transformSitPosition.GetPose();
            SitData sitData = new SitData
            {
                IsSit = true,
                SitPose = (PoseSerializedData)sitPose
            };

            // Making the body kinematic keeps physics from moving the character off the seat. The
            // sit pose is then applied locally and sent to nearby rooms.
            _rigidbody.isKinematic = true;
            DisableAgentIfEnabled();
            ApplyTakeSeat(sitPose);
            CommunicationSystem.SendSessionUser(sitData,
                VolatileLevel.NearbyRooms,
                true,
                true
            );
        }

        public void FreeSeat()
        {
            // Restores physics before sending the unseated state, reversing the steps of TakeSeat.
            _rigidbody.isKinematic = false;
            ApplyFreeSeat();
            CommunicationSystem.SendSessionUser(new SitData { IsSit = false },
                VolatileLevel.NearbyRooms,
                true,
                true
            );
        }
        public void ActivateFeature(FeatureKind featureKind)
        {
            ActivateDeactivateToggleFeature(featureKind, true);
        }

        public void DeactivateFeature(FeatureKind featureKind)
        {
            ActivateDeactivateToggleFeature(featureKind, false);
        }

        public void ToggleFeature(FeatureKind featureKind)
        {
            // The false argument is ignored because toggleInstead replaces it with the inverse of
            // the object's current active state.
            ActivateDeactivateToggleFeature(featureKind, false, true);
        }

        public void ActivateRandomDance(int random)
        {
            // The integer overload of Range excludes its upper bound, so passing 3 yields an index
            // of 0, 1 or 2.
            ApplyDance(UnityEngine.Random.Range(0, random));
        }

        public void ActivateDance(int index)
        {
            ApplyDance(index);
        }

        public void CharacterActionState(CyveVik.App.Modules.Character.Model.Enumerations.CharacterActionState actionState)
        {
            UpdateAnimation(CurrentState, actionState);
        }

        protected void Awake()
        {
            NavigationSystem.OnAreaChanged += UpdatePhotonViewGroup;
            GazeTriggerModel.OnWantTriggerAction += WantTriggerActionHandler;

            _mover.OnWantJump += WantJumpHandler;
            _mover.OnWantStartMoving += WantStartMovingHandler;
            _mover.OnWantStopMoving += WantStopMovingHandler;
            _mover.OnWantMoveTo += WantMoveToHandler;

            // The head spinner asks CanRotateCharacter before rotating, so rotation is blocked
            // while sitting or in Eye mode.
            _headSpinner.Init(CanRotateCharacter);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            NavigationSystem.OnAreaChanged -= UpdatePhotonViewGroup;
            GazeTriggerModel.OnWantTriggerAction -= WantTriggerActionHandler;
        }

        protected void FixedUpdate()
        {
            // Agent and speed handling run before the seat check, so a state change made in this
            // step is visible to FreeSeatIfNeed.
            ProcessAgentIfEnabled();
            FreeSeatIfNeed();
        }

        private bool CanRotateCharacter()
        {
            return CurrentState != CharacterState.SittingA && EyeModel.CurrentMode != EyeMode.Eye;
        }

        private void FreeSeatIfNeed()
        {
            // Frees the seat automatically once any other state has replaced SittingA, for example
            // after a jump from the seat.
            if (SitTaken && CurrentState != CharacterState.SittingA)
            {
                FreeSeat();
            }
        }

        private void WantJumpHandler()
        {
            // A jump request is ignored while already jumping. Otherwise the nav mesh walk is
            // stopped first, so the agent does not fight the impulse.
            if (CurrentState != CharacterState.Jumping)
            {
                DisableAgentIfEnabled();
                Jump();
            }
        }

        private void WantStartMovingHandler()
        {
            DisableAgentIfEnabled();
            UpdateAnimationImmediateOfAfterJump(InputModule.IsRunningMoveSpeed ? CharacterState.Running : CharacterState.Walking);
        }

        private void WantStopMovingHandler()
        {
            UpdateAnimationImmediateOfAfterJump(CharacterState.Idle);
        }

        private void WantMoveToHandler(Vector3 position)
        {
            _rigidbody.MovePosition(position);
        }

        private void ApplyDance(int danceIndex)
        {
            // Dances can start only while idle, sitting or already dancing, never while moving or
            // airborne.
            if (CurrentState != CharacterState.Jumping
                && CurrentState != CharacterState.Walking
                && CurrentState != CharacterState.Running)
            {
                // The state is reached by offset from Dance1, so index 2 gives Dance1 + 2. This
                // relies on the dance values following Dance1 in order.
                CharacterState newCharacterState = 
                    CharacterState.Dance1 + danceIndex;

                UpdateAnimation(newCharacterState, CurrentActionState);
            }
        }

        private void UpdatePhotonViewGroup()
        {
            if (PhotonView != null)
            {
                // A global network role puts the view in group 0. Otherwise the group is the area
                // index, cast to byte, which keeps only the low eight bits, so 256 would become 0.
                int newGroup = UsersModel.HasCurrentGlobalNetworkRole 
                    ? 0 
                    : NavigationSystem.AreaIndex;

                PhotonView.Group = (byte)newGroup;
            }
        }

        private void WantTriggerActionHandler(IGazeTrigger gazeTrigger)
        {
            // Only floor triggers start a nav mesh walk. The agent stays enabled until the
            // destination is reached, or until movement, a jump, a teleport or a seat disables it.
            if (gazeTrigger is FloorGazeTrigger)
            {
                Vector3 destination = GazeTriggerModel.TriggerPoint;

                _navMeshAgent.enabled = true;
                _navMeshAgent.SetDestination(destination);
            }
        }

        private void ActivateDeactivateToggleFeature(FeatureKind featureKind,
            bool state,
            bool toggleInstead = false)
        {
            // Takes the first feature holder whose target matches. If none matches, the call does
            // nothing.
            GameObject featureGameObject = _featureHolders.Find(
                f => f.HolderTarget == featureKind
            )?.gameObject;

            if (featureGameObject != null)
            {
                state = toggleInstead ? !featureGameObject.activeSelf : state;
                featureGameObject.ChangeStateIfNeed(state);
            }
        }

        private void Jump()
        {
            float mass = _rigidbody.mass;
            // An impulse of mass times 0.55 of the inverted gravity changes velocity by 0.55 times
            // the gravity magnitude, independent of mass. With gravity at -9.81 that is about 5.4
            // units per second upward.
            Vector3 fraction = .55f * -Physics.gravity;
            Vector3 force = mass * fraction;

            _rigidbody.AddForce(force, ForceMode.Impulse);
            // Jumping from a seat resumes Idle rather than SittingA, so FreeSeatIfNeed then
            // releases the seat.
            _characterStateAfterJump = CurrentState == CharacterState.SittingA ? CharacterState.Idle : CurrentState;
            UpdateAnimation(CharacterState.Jumping, CurrentActionState);
            // 1100 * .001 gives a delay of 1.1 seconds before the stored state is applied.
            CoroutinesUtil.CallAfter(1100 * .001f, this,
                () => UpdateAnimation(_characterStateAfterJump, CurrentActionState)
            );
        }

        private void UpdateAnimationImmediateOfAfterJump(CharacterState state)
        {
            // While jumping, the requested state is deferred to the landing instead of cutting the
            // jump animation short.
            if (CurrentState != CharacterState.Jumping)
            {
                UpdateAnimation(state, CurrentActionState);
            }
            else
            {
                _characterStateAfterJump = state;
            }
        }

        private void ProcessAgentIfEnabled()
        {
            if (_navMeshAgent.enabled)
            {
                ProcessAgentSpeed();
                DisableAgentIfDestinationReached();
            }
            else
            {
                ProcessMoveSpeedIfNeed();
            }
        }

        private void ProcessAgentSpeed()
        {
            // With boost held, the agent uses _boostedSpeed. The state becomes Running when the
            // chosen speed is at least _minRunningSpeed and Walking otherwise.
            float agentSpeed = InputModule.IsSpeedBoost ? Config._boostedSpeed : Config._moveSpeed;
            CharacterState newCharacterState = agentSpeed >= Config._minRunningSpeed
                ? CharacterState.Running
                : CharacterState.Walking;
            _navMeshAgent.speed = agentSpeed;
            ChangeStateIfNeed(newCharacterState);
        }

        private void ProcessMoveSpeedIfNeed()
        {
            // Adjusts only between walking and running while already moving, so idle, dance,
            // sitting and jump states are left alone.
            if (CurrentState == CharacterState.Walking
            || CurrentState == CharacterState.Running)
            {
                CharacterState newCharacterState = InputModule.IsRunningMoveSpeed
                    ? CharacterState.Running
                    : CharacterState.Walking;

                ChangeStateIfNeed(newCharacterState);
            }
        }

        private void ChangeStateIfNeed(CharacterState characterState)
        {
            // Skips UpdateAnimation when the state already matches, because this is called on
            // every physics step.
            if (CurrentState != characterState)
            {
                UpdateAnimation(characterState, CurrentActionState);
            }
        }

        private void DisableAgentIfDestinationReached()
        {
            // Measures the full 3D distance, so height differences count too. With the default of
            // 0.3, the walk ends within 0.3 units of the target.
            if ((_navMeshAgent.destination - _transformCharacter.position).magnitude <= _maxDistanceToDestination)
            {
                DisableAgent();
            }
        }

        private void DisableAgentIfEnabled()
        {
            if (_navMeshAgent.enabled)
            {
                DisableAgent();
            }
        }

        private void DisableAgent()
        {
            _navMeshAgent.enabled = false;
            // Disabling the agent always sets Idle, including when a teleport, seat or jump stops
            // the walk.
            UpdateAnimation(CharacterState.Idle, CurrentActionState);
        }
    }
}
