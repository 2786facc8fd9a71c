/*
 * Finds the main, map and record-UI cameras by tag on first use and caches them. It also tracks
 * whether a selfie camera should stand in for the main camera's transform. DispatchPoseUpdated
 * lets any caller notify pose listeners.
 */
using System;
using UnityEngine;

namespace CyveVik.Core.Model.Cameras
{
    public static class CamerasModel
    {
        /// <summary>
        /// Starts with an empty handler, so DispatchPoseUpdated can invoke it without a null check.
        /// </summary>
        public static event Action OnPoseUpdated = () => { };

        private static Camera _mainCamera;
        private static Camera _mapCamera;
        private static Camera _recordUiCamera;
        
        private static Transform _mainCameraTransform;
        private static Transform _transformSelfie;
        private static bool _isSelfieActive;

        public static Camera MainCamera => GetCamera("MainCamera", ref _mainCamera);
        public static Camera MapCamera => GetCamera("CameraMap", ref _mapCamera);
        public static Camera RecordUiCamera => GetCamera("CameraRecordUi", ref _recordUiCamera);

        public static Transform MainCameraTransform => GetTransform(MainCamera, ref _mainCameraTransform);
        /// <summary>
        /// Returns the registered selfie transform between RegisterSelfieCamera and
        /// UnregisterSelfieCamera, and the main camera's transform otherwise.
        /// </summary>
        public static Transform SelfieOrMainCameraTransform => _isSelfieActive ? _transformSelfie : MainCameraTransform;

        
        public static void DispatchPoseUpdated() 
        {
            OnPoseUpdated(); 
        }

        public static void RegisterSelfieCamera(Transform transformSelfieCamera)
        {
            _transformSelfie = transformSelfieCamera;
            _isSelfieActive = true;
        }

        public static void UnregisterSelfieCamera()
        {
            _isSelfieActive = false;
        }

        private static Camera GetCamera(string tag, ref Camera camera)
        {
            // Unity's overloaded null check also treats a destroyed camera as null, so a replaced
            // camera is looked up again. If no tagged object exists, the result stays null and the
            // search repeats on the next access.
            camera = camera == null ? GameObject.FindWithTag(tag)?.GetComponent<Camera>() : camera;
            return camera;
        }

        private static Transform GetTransform(Component camera, ref Transform transform)
        {
            transform = transform == null ? camera.transform : transform;
            return transform;
        }
    }
}
