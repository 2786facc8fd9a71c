/*
 * Copies the main camera's pose onto a target transform each time CamerasModel reports a pose
 * update. Copying happens only while this component is enabled.
 */
using UnityEngine;
using CyveVik.Core.Model.Cameras;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.Activities.Components.Helpers
{
    public class CameraPoseFollower : MonoBehaviour
    {
        #region Fields

        [SerializeField] private Transform _transformTarget;
        /// <summary>
        /// Passed to CopyPose with the offset. Its default of true asks for position only.
        /// </summary>
        [SerializeField] private bool _copyOnlyPosition = true;
        [SerializeField] private Vector3 _offset = Vector3.zero;

        #endregion



        #region MonoBehaviour

        private void Awake()
        {
            // Falls back to this object's own transform, so the field can be left empty in the
            // inspector.
            _transformTarget = _transformTarget == null ? transform : _transformTarget;
        }

        private void OnEnable()
        {
            // This is driven by the camera model's event rather than Update, so copying happens
            // only when a pose update is reported.
            CamerasModel.OnPoseUpdated += CamerasPoseUpdatedHandler;
        }

        private void OnDisable()
        {
            CamerasModel.OnPoseUpdated -= CamerasPoseUpdatedHandler;
        }

        #endregion



        #region Handlers

        private void CamerasPoseUpdatedHandler()
        {
            _transformTarget.CopyPose(CamerasModel.MainCameraTransform, _copyOnlyPosition, _offset);
        }

        #endregion
    }
}
