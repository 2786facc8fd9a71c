/*
 * Feeds a media recorder from a camera's render texture. Construction subscribes to the per-frame
 * dispatch, and each frame acquires a recorder frame, blits the camera target into it and commits
 * it with the clock's timestamp. Dispose unsubscribes, and the camera needs a target texture for
 * as long as the input is subscribed.
 */
using System;
using NatCorder;
using NatCorder.Clocks;
using NatCorder.Dispatch;
using UnityEngine;

namespace CyveVik.Core.Modules.VideoRecording.Components
{
    public class CustomCameraInput : IDisposable
    {
        private readonly IMediaRecorder _mediaRecorder;
        private readonly Camera _camera;
        private readonly IClock _clock;
        public CustomCameraInput(IMediaRecorder mediaRecorder, IClock clock, Camera camera)
        {
            _mediaRecorder = mediaRecorder;
            _camera = camera;
            _clock = clock;

            DispatchUtility.onFrame += OnFrame;
        }

        public void Dispose()
        {
            DispatchUtility.onFrame -= OnFrame;
        }

        private void OnFrame()
        {
            RenderTexture frame = _mediaRecorder.AcquireFrame();
            Graphics.Blit(_camera.targetTexture, frame);
            _mediaRecorder.CommitFrame(frame, _clock.Timestamp);
        }
    }
}
