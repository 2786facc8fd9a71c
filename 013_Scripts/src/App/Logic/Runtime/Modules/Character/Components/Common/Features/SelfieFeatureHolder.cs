/*
 * Owns the selfie camera in a character's hand and the render texture it draws into.
 * Change(DeviceOrientation) builds a new texture sized to the orientation, points the camera at
 * it, tells the OnRenderTextureChanged listeners, and only then releases the previous texture;
 * Awake runs it once, so a texture exists from the start. Change(CameraOrientation) only turns the
 * camera about its y axis. While enabled, only the local player's holder registers its camera with
 * CamerasModel. OnDestroy releases the last texture this holder created.
 */
using System;
using UnityEngine;
using CyveVik.Core.Model.Cameras;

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

        /// <summary>
        /// The empty default handler lets Invoke run with no listener attached.
        /// </summary>
        public event Action<RenderTexture> OnRenderTextureChanged = renderTexture => { };

        private const int TextureLongSide = 1280;
        private const int TextureShortSide = 720;

        [SerializeField] private Camera _camera;

        private RenderTexture _createdTexture;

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

            // Front turns the camera 180 degrees about y, and Rear leaves it unrotated.
            _camera.transform.localRotation = Quaternion.Euler(0f, cameraOrientation == CameraOrientation.Front ? 180f : 0f, 0f);
        }

        public void Change(DeviceOrientation deviceOrientation)
        {
            CurrentDeviceOrientation = deviceOrientation;

            var isLandscape = deviceOrientation == DeviceOrientation.Landscape;

            // The old texture is kept so that it is freed only after listeners have moved to the
            // new one.
            var previousTexture = _createdTexture;

            // Landscape gives 1280 by 720 and Portrait gives 720 by 1280, each with a 24-bit depth
            // buffer.
            _camera.targetTexture = new RenderTexture(
                isLandscape ? TextureLongSide : TextureShortSide,
                isLandscape ? TextureShortSide : TextureLongSide,
                24);
            _createdTexture = _camera.targetTexture;

            OnRenderTextureChanged.Invoke(_camera.targetTexture);

            ReleaseTexture(previousTexture);
        }

        private void OnDestroy()
        {
            // The camera's target is cleared only if it still points at this holder's own texture.
            if (_camera != null && _camera.targetTexture == _createdTexture)
            {
                _camera.targetTexture = null;
            }

            ReleaseTexture(_createdTexture);
            _createdTexture = null;
        }

        private static void ReleaseTexture(RenderTexture texture)
        {
            if (texture != null)
            {
                texture.Release();
                // Release frees the GPU memory, and Destroy removes the texture object itself.
                Destroy(texture);
            }
        }

        protected override void Awake()
        {
            base.Awake();

            // CurrentDeviceOrientation still holds its default here, which is Landscape, the
            // enum's first value.
            Change(CurrentDeviceOrientation);
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            if (_isMine)
            {
                CamerasModel.RegisterSelfieCamera(_camera.transform);
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            if (_isMine)
            {
                CamerasModel.UnregisterSelfieCamera();
            }
        }
    }
}
