/*
 * Moves a target transform to the main camera each time CamerasModel reports a pose update. The
 * target defaults to this component's own transform.
 */
using UnityEngine;
using CyveVik.Core.Model.Models.Cameras;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.Gamification.Components.Misc
{
    public class CameraFollower : MonoBehaviour
    {
        [SerializeField]
        private Transform _transformTarget;
        [SerializeField]
        private bool _copyOnlyPose;

        private Transform TransformTarget
        {
            get
            {
                // An unassigned target falls back to this transform, and that choice is cached in
                // the field.
                if (_transformTarget == null)
                {
                    _transformTarget = transform;
                }

                return _transformTarget;
            }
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
            // When _copyOnlyPose is set, only the camera's position is assigned. Otherwise the
            // CopyPose helper is applied with the camera transform.
            if (_copyOnlyPose) TransformTarget.position = CamerasModel.MainCameraTransform.position; else TransformTarget.CopyPose(CamerasModel.MainCameraTransform);
        }
    }
}
