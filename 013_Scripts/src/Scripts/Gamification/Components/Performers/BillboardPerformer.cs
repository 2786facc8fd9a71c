/*
 * Turns a target transform to face the main camera on each camera pose update, as long as the
 * camera is within a maximum distance.
 */
using UnityEngine;
using CyveVik.Core.Model.Models.Cameras;

namespace CyveVik.Gamification.Components.Performers
{
    public class BillboardPerformer : MonoBehaviour
    {
        [SerializeField]
        private Transform _transformTarget;
        [SerializeField]
        private float _maxDistance = 30f;

        /// <summary>
        /// An unassigned target falls back to this transform, and that choice is cached.
        /// </summary>
        private Transform TransformTarget
        {
            get
            {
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
            var toTarget = CamerasModel.MainCameraTransform.position - TransformTarget.position;

            // Squared lengths avoid a square root. With the default 30, any squared distance above
            // 900 leaves the target as it is.
            if (toTarget.sqrMagnitude > _maxDistance * _maxDistance)
            {
                return;
            }

            // Flattening the direction turns the target only about the vertical axis, so it stays
            // upright.
            toTarget.y = 0;
            TransformTarget.forward = toTarget;
        }
    }
}
