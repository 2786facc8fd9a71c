/*
 * Drives a bot character either seated, where it only claps on a periodic schedule, or roaming in
 * an area, where it loops walking to a random point, pausing idle, dancing or showing a feature,
 * then walking again. One StartWith overload picks the mode and must run after Awake, which caches
 * the transform, animator, initializer and child feature objects. While enabled the component is
 * registered with PlayerLoopModule, whose ProcessUpdate calls run clapping and then, unless the
 * pose is stable, the walk state machine. Walk state is shared through _isWalkNow, _needGo and
 * _effectFinishTime.
 */
using System.Collections.Generic;
using UnityEngine;
using CyveVik.App.Constants;
using CyveVik.App.Modules.Character.Components.Common.Features;
using CyveVik.App.Modules.Character.Entities;
using CyveVik.App.Modules.Character.Model.Enumerations;
using CyveVik.Core.Systems.Visualization.Components;
using PrinoNo.AssFramework.App.Modules.PlayerLoop;
using PrinoNo.AssFramework.App.Modules.PlayerLoop.Model.Interfaces;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.App.Modules.Character.Components.Common
{
    public class BotPerformer : MonoBehaviour, IUpdateLooped
    {
        /// <summary>
        /// Roll is 0..19: below 10 idles (50%), 10..14 dances (25%), 15..19 shows a feature (25%).
        /// </summary>
        private const int RandomRange = 20;
        private const int IdleMaxRandom = 10;
        private const int DancingMaxRandom = 15;

        private const int IdlePauseDuration = 5;
        private const int DancingDuration = 10;
        private const int FeatureDuration = 6;
        /// <summary>
        /// The clap feature is on for 6 seconds of each 30-second cycle.
        /// </summary>
        private const float ClapDuration = 6f;
        private const float ClapPeriod = 30f;

        /// <summary>
        /// Squared distance, so arriving means within 1 unit of the target.
        /// </summary>
        private const float MaxTargetSqrMagnitude = 1f;
        private const float MinSpeed = 2f;
        private const float MaxSpeed = 8f;

        /// <summary>
        /// Speeds below 4 play Walking, others play Running.
        /// </summary>
        private const float MinRunningStateSpeed = 4f;

        private Transform _transformBot;
        private CharacterQuadInitializer _characterQuadInitializer;
        /// <summary>
        /// Index 0 serves as the clap feature, so clapping bots need at least one feature holder
        /// child.
        /// </summary>
        private List<GameObject> _gameObjectsFeatures;

        private Transform _randomArea;
        private bool _randomNearFront;
        private bool _hasStablePose;

        private bool _useClap;
        private float _createTime;
        /// <summary>
        /// Random value in [0, 6] seconds, so bots started together fall out of clapping sync.
        /// </summary>
        private float _clapTimeOffset;

        private GameObject _gameObjectAvatar;
        private Animator _animator;

        private bool _isWalkNow;
        private bool _needGo;
        private float _effectFinishTime;
        private float _currentWalkSpeed;
        private Vector3 _targetPosition;

        /// <summary>
        /// Seated mode sets _hasStablePose, so the roaming logic that needs _randomArea never runs.
        /// </summary>
        public void StartWith(Transform sit, Vector3 sitOffset, float sitAngle, bool withClap)
        {
            _hasStablePose = true;

            _useClap = withClap;
            _createTime = Time.time;
            _clapTimeOffset = Random.value * ClapDuration;

            _characterQuadInitializer.SetState(CharacterState.SittingA);
            TakeSeat(sit, sitOffset, sitAngle);
            UpdateAnimation(CharacterState.SittingB);
        }

        /// <summary>
        /// _needGo is already true from Awake, so unless hasStablePose is set the first update
        /// starts a walk.
        /// </summary>
        public void StartWith(BotsContainerEntity botsContainer, Transform randomArea, bool randomNearFront, bool hasStablePose)
        {
            _hasStablePose = hasStablePose;

            _randomArea = randomArea;
            _randomNearFront = randomNearFront;

            _characterQuadInitializer.SetState(CharacterState.Idle);

            _transformBot.position = GetRandomPosition();
            _transformBot.forward = (GetRandomPosition() - _transformBot.position).normalized;
        }

        void IUpdateLooped.ProcessUpdate()
        {
            ClapIfNeed();

            if (_hasStablePose)
            {
                return;
            }

            // A walk started here also takes its first movement step in the same update.
            StartWalkIfNeed();
            ProcessWalkIfNeed();
        }

        private void Awake()
        {
            InitFeatures();

            _transformBot = gameObject.transform;
            _animator = GetComponentInChildren<Animator>();
            _characterQuadInitializer = GetComponentInChildren<CharacterQuadInitializer>();
            _needGo = true;
        }

        private void OnEnable()
        {
            PlayerLoopModule.Add(this);
        }

        private void OnDisable()
        {
            PlayerLoopModule.Remove(this);
        }

        private void InitFeatures()
        {
            // Passing true also finds inactive holders, since features stay off until switched on
            // later.
            BaseAutoDeactivateFeatureHolder[] featureHolders = gameObject.GetComponentsInChildren<BaseAutoDeactivateFeatureHolder>(true);

            _gameObjectsFeatures = new List<GameObject>();

            foreach (BaseAutoDeactivateFeatureHolder featureHolder in featureHolders)
            {
                _gameObjectsFeatures.Add(featureHolder.gameObject);
            }
        }

        private void TakeSeat(Transform sit, Vector3 sitOffset, float sitAngle)
        {
            PoseUtil.CopyPose(_transformBot, sit);
            _transformBot.position = sit.TransformPoint(sitOffset);
            _transformBot.rotation = Quaternion.Euler(0f, sit.rotation.eulerAngles.y + sitAngle, 0f);
        }

        private void ClapIfNeed()
        {
            if (_useClap == false)
            {
                return;
            }

            // Example: create time 100, offset 2, time 105 gives 3 % 30 = 3 < 6, so clap; time 110
            // gives 8, so no clap. Before the offset elapses the value is negative, and C# % keeps
            // the sign, so it also claps then.
            bool needClap = (Time.time - _createTime - _clapTimeOffset) % ClapPeriod < ClapDuration;

            GameObject clapFeatureGameObject = _gameObjectsFeatures[0];

            // SetActive is called only when the wanted state differs from the current one.
            if (needClap && clapFeatureGameObject.activeSelf == false)
            {
                clapFeatureGameObject.SetActive(true);
            }

            if (needClap == false && clapFeatureGameObject.activeSelf)
            {
                clapFeatureGameObject.SetActive(false);
            }
        }

        private void StartWalkIfNeed()
        {
            if (_needGo && _isWalkNow == false)
            {
                StartWalk();
            }

            // Once a pause ends, this sets _needGo, so the next walk begins on the following
            // update.
            if (_isWalkNow == false && Time.time > _effectFinishTime)
            {
                _needGo = true;
            }
        }

        private void StartWalk()
        {
            _needGo = false;
            _isWalkNow = true;

            _currentWalkSpeed = Random.Range(MinSpeed, MaxSpeed);
            _targetPosition = GetRandomPosition();
            _transformBot.forward = (_targetPosition - _transformBot.position).normalized;

            // Turns off any feature switched on at the end of the previous walk.
            GameObjectUtil.SetState(_gameObjectsFeatures, false);
            UpdateAnimation(_currentWalkSpeed < MinRunningStateSpeed ? CharacterState.Walking : CharacterState.Running);
        }

        private void ProcessWalkIfNeed()
        {
            if (_isWalkNow == false)
            {
                return;
            }

            ProcessWalk();
        }

        private void ProcessWalk()
        {
            Vector3 currentPosition = _transformBot.position;

            if ((currentPosition - _targetPosition).sqrMagnitude < MaxTargetSqrMagnitude)
            {
                ProcessWalkFinished();
                return;
            }

            // MoveTowards never overshoots, so the bot reaches the arrival radius and stops there.
            _transformBot.position = Vector3.MoveTowards(currentPosition, _targetPosition, _currentWalkSpeed * Time.deltaTime);
        }

        private void ProcessWalkFinished()
        {
            int randomValue = Random.Range(0, RandomRange);

            if (randomValue < IdleMaxRandom)
            {
                UpdateAnimation(CharacterState.Idle);
                _effectFinishTime = Time.time + IdlePauseDuration;
            }
            else if (randomValue < DancingMaxRandom)
            {
                // The int Range excludes its maximum, so this picks from Twerk up to, but not
                // including, LastDancingAnim, which needs the dancing values to be contiguous.
                CharacterState randomDancingState = (CharacterState)Random.Range((int)CharacterState.Twerk, (int)CharacterState.LastDancingAnim);

                _effectFinishTime = Time.time + DancingDuration;
                UpdateAnimation(randomDancingState);
            }
            else
            {
                _effectFinishTime = Time.time + FeatureDuration;

                _gameObjectsFeatures.GetRandomFrom().SetActive(true);
                UpdateAnimation(CharacterState.Idle);
            }

            // Clearing this lets StartWalkIfNeed set _needGo once _effectFinishTime has passed.
            _isWalkNow = false;
        }

        private void UpdateAnimation(CharacterState state)
        {
            _animator.SetInteger(AnimationParameters.PlayerStateId, (int)state);
        }

        /// <summary>
        /// Picks a point in _randomArea's local space, x in [-0.5, 0.5], scaled by the area's
        /// transform. With _randomNearFront, z = 0.5 - r1*r2. The product skews toward 0, so points
        /// lean toward +z. Example: r1 = 0.8 and r2 = 0.5 give z = 0.1, while without the flag z =
        /// 0.5 - 0.8 = -0.3.
        /// </summary>
        private Vector3 GetRandomPosition()
        {
            float randomX = 0.5f - Random.value;
            float randomZ = 0.5f - Random.value * (_randomNearFront ? Random.value : 1);

            return _randomArea.TransformPoint(randomX, 0, randomZ);
        }
    }
}
