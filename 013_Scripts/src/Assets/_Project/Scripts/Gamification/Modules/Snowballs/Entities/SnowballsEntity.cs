/*
 * Animates a pool of snowballs in response to the launcher's throw events. On each enable it
 * subscribes to the module's start and finish events and polls once a second for an Animator under
 * its parent, then caches its right-hand bone. Once the Animator is known, Update steps each
 * snowball's state machine. A start event puts one ball into Preparing, and the ball appears in
 * the hand after 1 s. It is thrown by the finish event or by itself after 1.5 s, then flies under
 * gravity until it drops to the thrower's height or hits a character.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CyveVik.App.Modules.Character;
using CyveVik.App.Modules.Character.Entities;
using CyveVik.Core.Entities;
using CyveVik.Core.Systems.Navigation;
using CyveVik.Gamification.Modules.Snowballs.Model.Data;
using UnityEngine;

namespace CyveVik.Gamification.Modules.Snowballs.Entities
{
    public class SnowballsEntity : BaseEntity
    {
        private const float WaitForAnimatorInterval = 1f;
        [SerializeField]
        private List<Snowball> _snowballs;

        /// <summary>
        /// These are static, so the Animator and hand bone found by one instance are shared by all
        /// instances, and later instances skip the polling loop.
        /// </summary>
        private static Animator Animator { get; set; }

        private static Transform TransformRightHand { get; set; }

        private void OnEnable()
        {
            AddHandlers();
            StartCoroutine(WaitForAnimatorCoroutine());
        }

        private void Update()
        {
            // Snowballs are not stepped until the Animator is found. The hand bone is assigned in
            // the same coroutine step, so it is already set whenever this check passes.
            if (Animator != null)
            {
                for (var i = 0; i < _snowballs.Count; ++i) _snowballs[i].ProcessFrame();
            }
        }

        private void OnDisable()
        {
            RemoveHandlers();
            // Hides every snowball so that none is left mid-flight or in hand when the entity is
            // enabled again.
            ResetSnowballs();
        }

        private void AddHandlers()
        {
            SnowballsGamificationModule.OnSnowballProgressStarted += SnowballProgressStartedHandler;
            SnowballsGamificationModule.OnSnowballProgressFinished += SnowballProgressFinishedHandler;
        }

        private void RemoveHandlers()
        {
            SnowballsGamificationModule.OnSnowballProgressStarted -= SnowballProgressStartedHandler;
            SnowballsGamificationModule.OnSnowballProgressFinished -= SnowballProgressFinishedHandler;
        }

        private void ResetSnowballs()
        {
            _snowballs.ForEach(s => { s.GoWaiting(); });
        }

        private void SnowballProgressStartedHandler()
        {
            // Takes the first idle snowball; if none is idle, the first one in the list is
            // restarted from Preparing. The list must hold at least one snowball, or the indexing
            // throws.
            var snowballForProgress = _snowballs.Find(s => s.CurrentState == Snowball.State.Waiting) ?? _snowballs[0];
            snowballForProgress.StartPreparing();
        }

        private void SnowballProgressFinishedHandler()
        {
            // Snowballs still Preparing (under 1 s) are hidden, while those already in hand are
            // thrown.
            _snowballs.FindAll(s => s.CurrentState == Snowball.State.Preparing).ForEach(s => s.GoWaiting());
            _snowballs.FindAll(s => s.CurrentState == Snowball.State.InHand).ForEach(s => s.GoFly());
        }

        private IEnumerator WaitForAnimatorCoroutine()
        {
            while (Animator == null)
            {
                // The wait comes before the first search, so even an Animator that is already
                // present is found only after one second.
                yield return new WaitForSeconds(WaitForAnimatorInterval);
                Animator = transform.parent.GetComponentInChildren<Animator>();
            }

            TransformRightHand = Animator.GetBoneTransform(HumanBodyBones.RightHand);
        }

        [Serializable]
        private class Snowball : BaseSnowball
        {
            private float _progressStartTime;
            private float _flyStartTime;
            private float _hitStartTime;
            private float _progressTime;
            private Vector3 _flySpeed;
            private float _missWorldY;

            public State CurrentState { get; private set; }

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
                // Power rises from 0 at 1 s of progress to full at 1.25 s; for example, 1.1 s
                // gives 0.2 * 2 = 0.4. _progressTime holds the value from the last ProcessFrame.
                var flyPower = Mathf.Clamp01(Mathf.InverseLerp(1f, 1.5f, _progressTime) * 2f);
                var forward = NavigationSystem.TransformCharacter.forward;
                // The thrower's height at release becomes the ground level for the miss check.
                _missWorldY = NavigationSystem.TransformCharacter.position.y;
                _flySpeed = (flyPower * (8f * forward + (Vector3.up * 4.3f)));
                _flyStartTime = Time.time;
                CurrentState = State.Fly;
            }

            public void ProcessFrame()
            {
                // This is recomputed every frame in every state, though only Preparing and InHand
                // use it.
                _progressTime = (Time.time - _progressStartTime);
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
                    default:
                        throw new ArgumentOutOfRangeException();

                    case State.Waiting:
                        return;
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
                var timeFromFlyStarted = (Time.time - _flyStartTime);
                // Vertical speed drops by 9 per second of flight; at full power, the upward 4.3 is
                // used up after about 0.48 s.
                var newWorldPosition = _transform.position + (_flySpeed - (timeFromFlyStarted * 9f * Vector3.up)) * Time.deltaTime;
                _transform.position = newWorldPosition;
                // The miss check runs before the hit check, so a ball that drops below the release
                // height in a frame never scores.
                if (newWorldPosition.y <= _missWorldY)
                {
                    GoWaiting();
                    return;
                }

                var collidedCharacter = CharacterModule.GetIntersectingCharacterIfExist(newWorldPosition, 1.8f, 0.35f);
                if (collidedCharacter == null) return;
                // The ball is hidden and the hit effect is shown; ProcessHit then waits 2 s before
                // GoWaiting hides both.
                _gameObject.SetActive(false);
                _gameObjectHitEffect.SetActive(true);
                SnowballsGamificationModule.ProcessHit(collidedCharacter);
                _hitStartTime = Time.time;
                CurrentState = State.Hit;
            }

            private void ProcessHit()
            {
                if (Time.time - _hitStartTime > 2f) GoWaiting();
            }

            private void ProcessHandPosition()
            {
                // The ball follows the right hand while Preparing, even before it is visible, so
                // it appears at the hand when shown.
                _transform.position = TransformRightHand.position;
            }

            private void TakeInHandIfNeed()
            {
                if (_progressTime > 1f)
                {
                    CurrentState = State.InHand;
                    _gameObject.SetActive(true);
                }
            }

            private void GoFlyIfNeed()
            {
                if (_progressTime > 1.5f) GoFly();
            }

            public enum State
            {
                Waiting,

                Preparing,

                InHand,

                Fly,

                Hit
            }
        }
    }
}
