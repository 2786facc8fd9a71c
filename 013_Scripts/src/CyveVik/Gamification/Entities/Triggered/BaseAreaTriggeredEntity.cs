/*
 * Fires the trigger action whenever the player character is within _maxRadius, checked every late
 * update while enabled through PlayerLoopModule. Gaze triggering from the base class is set up
 * only when _useGazeTriggeringToo is true; otherwise the base Awake, OnEnable and OnDisable are
 * skipped.
 */
using UnityEngine;
using PrinoNo.AssFramework.App.Modules.PlayerLoop;
using PrinoNo.AssFramework.App.Modules.PlayerLoop.Model.Interfaces;
using CyveVik.Core.Systems.Navigation;

namespace CyveVik.Gamification.Entities.Triggered {
    public abstract class BaseAreaTriggeredEntity : BaseTriggeredEntity, ILateUpdateLooped {
        [SerializeField] private float _maxRadius = 0.5f;
        [SerializeField] private float _areaTriggeringRechargeTime = 2f;
        [SerializeField] private bool _useGazeTriggeringToo = true;

        [SerializeField] private Transform _transformEntity = null;


        /// <summary>
        /// float.MinValue plus the recharge time still stays far below Time.time, so the first
        /// entry into the radius fires at once.
        /// </summary>
        private float _lastTriggerTime = float.MinValue;


        void ILateUpdateLooped.ProcessLateUpdate() {
            Transform transformCharacter = NavigationSystem.TransformCharacter;
            if (transformCharacter != null) {
                float maxRadiusSqr = _maxRadius * _maxRadius;

                // Squared distances avoid a square root: a radius of 0.5 gives 0.25, so a
                // character 0.4 away (0.16) fires, and it fires again only once more than 2
                // seconds have passed.
                if ((((transformCharacter.position - _transformEntity.position).sqrMagnitude) <= maxRadiusSqr) && (Time.time > (_lastTriggerTime + _areaTriggeringRechargeTime))) {
                    _lastTriggerTime = Time.time;

                    HandleTriggerAction();
                }
            }
        }

        protected override void Awake() {
            if (_useGazeTriggeringToo) {
                base.Awake();
            }

            _transformEntity = (_transformEntity ? _transformEntity : transform);
        }

        protected override void OnEnable() {
            if (_useGazeTriggeringToo) {
                base.OnEnable();
            }

            PlayerLoopModule.Add(this);
        }

        protected override void OnDisable() {
            if (_useGazeTriggeringToo) {
                base.OnDisable();
            }

            PlayerLoopModule.Remove(this);
        }
    }
}
