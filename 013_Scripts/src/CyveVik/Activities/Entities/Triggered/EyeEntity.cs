using UnityEngine;
using CyveVik.App.Model.Eye;
using CyveVik.App.Model.Eye.Enumerations;
using CyveVik.App.Model.GazeTrigger.Interfaces;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;

namespace CyveVik.Activities.Entities.Triggered
{
    /// <summary>
    /// When triggered, this entity switches EyeModel into eye mode, using the camera reference
    /// transform and the maximum eye offset.
    /// </summary>
    public class EyeEntity : BaseTriggeredEntity
    {
        [SerializeField] private Transform _transformCameraReference;
        [SerializeField] private Vector2 _maxEyeOffset = Vector2.right * 5f + Vector2.up * 2f;


        protected override void Awake()
        {
            // base.Awake must run first so that _gazeTrigger is resolved before the IsNotEye
            // condition is added to it.
            base.Awake();
            ((IGazeTrigger)_gazeTrigger).AddCondition(IsNotEye);
        }
        
        protected override void HandleTriggerAction()
        {
            EyeModel.ChangeToEye(_transformCameraReference, _maxEyeOffset);
        }

        /// <summary>
        /// Returns false only while EyeModel is already in Eye mode.
        /// </summary>
        private static bool IsNotEye()
        {
            return !(EyeModel.CurrentMode == EyeMode.Eye);
        }
    }
}
