/*
 * Adds proximity triggering on top of gaze triggering. While enabled the entity is registered with
 * PlayerLoopModule, and each late update fires HandleTriggerAction when the character is within
 * _maxRadius of the entity. It fires at most once per recharge window. Gaze triggering is kept
 * only when _useGazeTriggeringToo is set, because the base Awake, OnEnable and OnDisable are
 * skipped otherwise.
 */
using UnityEngine;
using PrinoNo.AssFramework.App.Modules.PlayerLoop;
using PrinoNo.AssFramework.App.Modules.PlayerLoop.Model.Interfaces;
using CyveVik.Core.Systems.Navigation;

namespace CyveVik.Activities.Entities.Triggered
{
    public abstract class BaseAreaTriggeredEntity : BaseTriggeredEntity, ILateUpdateLooped
    {
        [SerializeField] private Transform _transformEntity;
        [SerializeField] private float _maxRadius = 0.5f;
        [SerializeField] private float _areaTriggeringRechargeTime = 2f;
        [SerializeField] private bool _useGazeTriggeringToo = true;
        

        /// <summary>
        /// Starting at MinValue lets the first entry into the area trigger immediately.
        /// </summary>
        private float _lastTriggerTime = float.MinValue;

        void ILateUpdateLooped.ProcessLateUpdate()
        {
            var transformCharacter = NavigationSystem.TransformCharacter;

            if (transformCharacter != null)
            {
                // Squared distances avoid a square root: a radius of 0.5 is compared against 0.25.
                var maxSqrRadius = _maxRadius * _maxRadius;

                if ((transformCharacter.position - _transformEntity.position).sqrMagnitude <= maxSqrRadius
                    && Time.time > _lastTriggerTime + _areaTriggeringRechargeTime)
                {
                    _lastTriggerTime = Time.time;
                    HandleTriggerAction();
                }
            }
        }

        protected override void Awake()
        {
            if (_useGazeTriggeringToo) base.Awake();
            
            // Falls back to this object's own transform when none is assigned.
            _transformEntity = _transformEntity ? _transformEntity : transform;
        }

        protected override void OnEnable()
        {
            if (_useGazeTriggeringToo) base.OnEnable();
            PlayerLoopModule.Add(this);
        }

        protected override void OnDisable()
        {
            if (_useGazeTriggeringToo) base.OnDisable();
            PlayerLoopModule.Remove(this);
        }
    }
}
