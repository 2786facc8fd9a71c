/*
 * Animates the local player's snowballs in response to SnowballsModule's progress events. It picks
 * a snowball, holds it at the character's right hand while the throw charges, then launches it on
 * a ballistic path and checks each frame for a hit on another character. The animator and hand
 * bone are static and are found by a coroutine that polls the parent hierarchy every second; until
 * then Update does nothing. Handlers are attached on enable and removed on disable, when all
 * snowballs also return to Waiting.
 */
using CyveVik.Core.Entities;
using CyveVik.Core.Systems.Navigation;
using CyveVik.Activities.Modules.Snowballs.Components;
using CyveVik.Activities.Modules.Snowballs.Model.Data;
using System;
using System.Collections;
using UnityEngine;

namespace CyveVik.Activities.Modules.Snowballs.Entities
{
    public class SnowballsEntity: BaseEntity
    {
        #region Constants

        private const float WaitForAnimatorInterval = 1.0f;

        #endregion

        #region Inspector

        [Header("Support")]
        [SerializeField] private System.Collections.Generic.List<Snowball> _snowballs = default;

        #endregion

        #region Properties

        /// <summary>
        /// Static, so once any instance finds an animator the others skip the search and share its
        /// right hand.
        /// </summary>
        private static Animator Animator { get; set; }
        private static Transform TransformRightHand { get; set; }

        #endregion

        #region Lifecycle

        private void OnEnable()
        {
            AddHandlers();

            StartCoroutine(WaitForAnimatorCoroutine());
        }

        private void Update()
        {
            if (Animator != null)
            {
                foreach (var it in _snowballs)
                {
                    it.ProcessFrame();
                }
            }
        }

        private void OnDisable()
        {
            RemoveHandlers();
            ResetSnowballs();
        }
        #endregion

        #region Service methods

        private void AddHandlers()
        {
            SnowballsModule.OnSnowballProgressStarted += SnowballProgressStartedHandler;
            SnowballsModule.OnSnowballProgressFinished += SnowballProgressFinishedHandler;
        }

        private void RemoveHandlers()
        {
            SnowballsModule.OnSnowballProgressStarted -= SnowballProgressStartedHandler;
            SnowballsModule.OnSnowballProgressFinished -= SnowballProgressFinishedHandler;
        }

        private void ResetSnowballs()
        {
            _snowballs.ForEach(s => s.GoWaiting());
        }

        private void SnowballProgressStartedHandler()
        {
            // Uses the first idle snowball; with none idle, the first in the list is restarted
            // wherever it is, so the list must not be empty.
            var snowballForUse = _snowballs.Find(s => s.CurrentState == Snowball.State.Waiting);

            (snowballForUse ?? _snowballs[0]).StartPreparing();
        }

        private void SnowballProgressFinishedHandler()
        {
            // Snowballs still preparing (held 1 s or less) are dropped, and those already in hand
            // are thrown.
            _snowballs.FindAll(s => s.CurrentState == Snowball.State.Preparing).ForEach(s => s.GoWaiting());
            _snowballs.FindAll(s => s.CurrentState == Snowball.State.InHand).ForEach(s => s.GoFly());
        }
        #endregion

        #region Coroutines

        private IEnumerator WaitForAnimatorCoroutine()
        {
            // The first lookup comes after a one-second wait and repeats each second until an
            // animator appears under the parent.
            while (Animator == null)
            {
                yield return new WaitForSeconds(WaitForAnimatorInterval);

                Animator = transform.parent.GetComponentInChildren<Animator>();
            }

            // Runs with no yield after the animator is found, so the hand is set before any Update
            // sees a non-null Animator.
            TransformRightHand = Animator.GetBoneTransform(HumanBodyBones.RightHand);
        }
        #endregion

        #region Entities

        [Serializable]
        private class Snowball: BaseSnowball
        {
            public enum State { Waiting, Preparing, InHand, Fly, Hit }

            #region Fields

            private float _progressStartTime;
            private float _flyStartTime;
            private float _hitStartTime;
            /// <summary>
            /// Seconds since StartPreparing, refreshed at the start of each ProcessFrame and read
            /// by the hand and throw checks.
            /// </summary>
            private float _progressTime;
            /// <summary>
            /// Character height at the moment of the throw; the flight ends as a miss once the ball
            /// falls to it.
            /// </summary>
            private float _missWorldY;
            private Vector3 _flySpeed;
            #endregion

            #region Properties

            public State CurrentState { get; private set; }

            #endregion

            #region State

            public void StartPreparing()
            {
                CurrentState = State.Preparing;
                _progressStartTime = Time.time;
            }

            public void GoWaiting()
            {
                CurrentState = State.Waiting;
                Hide();
            }

            public void GoFly()
            {
                // Strength ramps from 0 at 1 s held to full at 1.25 s: at 1.1 s InverseLerp gives
                // 0.2, doubled to 0.4.
                var factor = Mathf.Clamp01(Mathf.InverseLerp(1, 1.5f, _progressTime) * 2);
                var characterForward = NavigationSystem.TransformCharacter.forward;

                _missWorldY = NavigationSystem.TransformCharacter.position.y;

                // At full strength the ball leaves at 8 units/s along the character's facing and
                // 4.3 units/s upward.
                _flySpeed = factor * (8 * characterForward + Vector3.up * 4.3f);
                _flyStartTime = Time.time;
                CurrentState = State.Fly;
            }

            public void ProcessFrame()
            {
                _progressTime = Time.time - _progressStartTime;

                switch (CurrentState)
                {
                    case State.Preparing:
                        ProcessPreparing();
                        break;
                    case State.InHand:
                        ProcessInHand();
                        break;
                    case State.Fly:
                        ProcessFly();
                        break;
                    case State.Hit:
                        ProcessHit();
                        break;
                    case State.Waiting:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            private void ProcessPreparing()
            {
                ProcessHandPosition();
                TakeInHandIfNeed();
            }

            private void ProcessInHand()
            {
                ProcessHandPosition();
                GoFlyIfNeed();
            }

            private void ProcessFly()
            {
                var flyTime = Time.time - _flyStartTime;
                // Upward speed drops by 9 units/s per second of flight, integrated frame by frame;
                // at full strength the climb stops after about 0.48 s.
                var worldPosition = _transform.position + (_flySpeed - flyTime * 9 * Vector3.up) * Time.deltaTime;

                _transform.position = worldPosition;

                // Falling to or below the throw height counts as a miss and frees the snowball for
                // reuse.
                if (worldPosition.y <= _missWorldY)
                {
                    GoWaiting();

                    return;
                }

                var characterIfExist =
                    App.Modules.Character.CharacterModule.GetIntersectedCharacterIfExist(worldPosition, 1.8f, 0.35f);
                if (characterIfExist != null)
                {
                    // The ball is swapped for its hit effect, which stays for two seconds before
                    // the snowball returns to Waiting.
                    _gameObject.SetActive(false);
                    _gameObjectHitEffect.SetActive(true);

                    SnowballsModule.ProcessHit(characterIfExist);
                    _hitStartTime = Time.time;
                    CurrentState = State.Hit;
                }
            }

            private void ProcessHit()
            {
                if (Time.time > _hitStartTime + 2.0f)
                {
                    GoWaiting();
                }
            }

            private void ProcessHandPosition()
            {
                // Also runs while preparing, when the ball object is still hidden, so it appears
                // at the hand when taken.
                _transform.position = TransformRightHand.position;
            }

            private void TakeInHandIfNeed()
            {
                // After 1 s the snowball becomes visible in hand; if held past 1.5 s, GoFlyIfNeed
                // throws it without waiting for the finish event.
                if (_progressTime > 1)
                {
                    CurrentState = State.InHand;
                    _gameObject.SetActive(true);
                }
            }

            private void GoFlyIfNeed()
            {
                if (_progressTime > 1.5f)
                {
                    GoFly();
                }
            }
            #endregion
        }
        #endregion
    }
}
