using System;
using UnityEngine;

namespace CyveVik.App.Modules.Character.Components.Common.Features
{
    /// <summary>
    /// The selfie camera in the character's hand: its camera renders into a texture that the recording shows
    /// </summary>
    public class SelfieFeatureHolder : BaseHandFeatureHolder, SelfieFeatureHolder.IManager
    {
        public enum CameraOrientation
        {
            Front,
            Rear
        }

        public enum DeviceOrientation
        {
            Landscape,
            Portrait
        }

        public interface IManager
        {
            event Action<RenderTexture> OnRenderTextureChanged;

            CameraOrientation CurrentCameraOrientation { get; }
            DeviceOrientation CurrentDeviceOrientation { get; }
            RenderTexture RenderTexture { get; }

            Camera GetCamera();
            void Change(CameraOrientation cameraOrientation);
            void Change(DeviceOrientation deviceOrientation);
        }

        public event Action<RenderTexture> OnRenderTextureChanged = renderTexture => { };

        [SerializeField] private Camera _camera;

        public CameraOrientation CurrentCameraOrientation { get; private set; }
        public DeviceOrientation CurrentDeviceOrientation { get; private set; }
        public RenderTexture RenderTexture => _camera.targetTexture;

        public Camera GetCamera()
        {
            return _camera;
        }

        public void Change(CameraOrientation cameraOrientation)
        {
            CurrentCameraOrientation = cameraOrientation;

            // FILL: turn the camera to film the character (Front) or away from it (Rear)
        }

        public void Change(DeviceOrientation deviceOrientation)
        {
            CurrentDeviceOrientation = deviceOrientation;

            // FILL: render into a texture of the orientation's proportions (landscape or portrait) and tell
            // OnRenderTextureChanged
        }
    }
}
