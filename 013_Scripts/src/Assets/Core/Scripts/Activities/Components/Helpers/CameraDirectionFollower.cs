/*
 * Turns a target transform along a camera direction each time CamerasModel reports a camera pose
 * update, but only while the target is within _maxDistance of the camera. The direction is either
 * the camera-to-target vector or the camera's forward vector. PoseUtil.SetDirection applies it
 * with the configured reverse flag and Y multiplier. The event subscription exists only while the
 * component is enabled.
 */
using UnityEngine;
using CyveVik.Core.Model.Cameras;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.Activities.Components.Helpers
{
    public class CameraDirectionFollower : MonoBehaviour
    {
        [SerializeField]
        private Transform _transformTarget;

        [SerializeField]
        private float _multiplierY;

        [SerializeField]
        private bool _useSelfieCameraIfActive;

        [SerializeField]
        private float _maxDistance = 30;

        [SerializeField]
        private bool _usePositionsDirection = true;

        [SerializeField]
        private bool _useReverse = true;

        private void Awake() 
        {
            _transformTarget = _transformTarget == null ? transform : _transformTarget;
        }

        private void OnEnable() 
        {
            CamerasModel.OnPoseUpdated += CamerasPoseUpdatedHandler;
        }

        private void OnDisable() 
        {
            CamerasModel.OnPoseUpdated -= CamerasPoseUpdatedHandler;
        }

        private void CamerasPoseUpdatedHandler() 
        {
            var cameraTransform = GetCameraTransform();
            // Points from the camera to the target.
            var directionPosition = _transformTarget.position - cameraTransform.position;

            // Squared lengths are compared so no square root is needed: with _maxDistance 30 the
            // limit is 900, so a target 31 units away (961) is left unchanged.
            if (directionPosition.sqrMagnitude <= _maxDistance * _maxDistance)
            {
                var direction = _usePositionsDirection ? directionPosition : cameraTransform.forward;
                PoseUtil.SetDirection(_transformTarget, direction, _useReverse, _multiplierY);
            }
        }

        private Transform GetCameraTransform() 
        {
            // With the flag off, the main camera is always used.
            return !_useSelfieCameraIfActive ? CamerasModel.MainCameraTransform : CamerasModel.SelfieOrMainCameraTransform;
        }
    }
}
