/*
 * Switches EyeModel to Eye mode with a camera reference and a maximum offset, (5, 2) by default,
 * when its gaze trigger fires. Awake runs base first so _gazeTrigger is set, then adds a condition
 * that is false while Eye mode is active.
 */
using UnityEngine;
using CyveVik.App.Model.Eye;
using CyveVik.App.Model.Eye.Enumerations;

namespace CyveVik.Gamification.Entities.Triggered {
    public class EyeEntity : BaseTriggeredEntity {
        [SerializeField] private Vector2 _maxEyeOffset = Vector2.right * 5 + Vector2.up * 2;

        [SerializeField] private Transform _transformCameraReference;


        protected override void Awake() {
            base.Awake();

            _gazeTrigger.AddCondition(IsNotEye);
        }


        protected override void HandleTriggerAction() {
            EyeModel.ChangeToEye(_transformCameraReference, _maxEyeOffset);
        }

        private static bool IsNotEye() {
            return EyeModel.CurrentMode != EyeMode.Eye;
        }
    }
}
