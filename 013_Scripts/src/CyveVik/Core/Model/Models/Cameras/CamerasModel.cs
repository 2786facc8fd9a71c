/*
 * Lazily looks up and caches the main, map and record-UI cameras, the last two by scene tag, and
 * offers a pose-updated event. Each getter repeats its lookup whenever the cache compares equal to
 * null, which with Unity's equality also covers a destroyed camera.
 */
using System;
using UnityEngine;

namespace CyveVik.Core.Model.Models.Cameras
{
    public static class CamerasModel
    {
        private static Camera    _mainCamera;
        private static Camera    _mapCamera;
        private static Camera    _recordUiCamera;
        private static Transform _mainCameraTransform;

        public static Camera MainCamera
        {
            get
            {
                if (_mainCamera == null)
                {
                    _mainCamera = Camera.main;
                }
                return _mainCamera;
            }
        }
        public static Camera MapCamera
        {
            get
            {
                if (_mapCamera == null)
                {
                    // If no object carries the tag, the null result is stored and the search runs
                    // again on the next read.
                    _mapCamera = GameObject.FindWithTag("CameraMap")?.GetComponent<Camera>();
                }
                return _mapCamera;
            }
        }

        public static Camera RecordUiCamera
        {
            get
            {
                if (_recordUiCamera == null)
                {
                    _recordUiCamera = GameObject.FindWithTag("CameraRecordUi")?.GetComponent<Camera>();
                }
                return _recordUiCamera;
            }
        }

        public static Transform MainCameraTransform
        {
            get
            {
                if (_mainCameraTransform == null)
                {
                    _mainCameraTransform = MainCamera.transform;
                }
                return _mainCameraTransform;
            }
        }
        /// <summary>
        /// Starts with a no-op handler so DispatchPoseUpdated can call Invoke without a null check.
        /// </summary>
        public static event Action OnPoseUpdated = () => { };
        public static void DispatchPoseUpdated() => OnPoseUpdated.Invoke();
    }
}
