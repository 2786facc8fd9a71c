/*
 * Records a camera's video and an audio listener's sound to MP4. StartRecording builds the
 * recorder and a video input and an audio input that share one realtime clock. StopRecording picks
 * the final path and disposes the inputs and then the recorder. The recorder then reports its file
 * to RecordedHandler, which moves the file to that path and raises OnRecorded.
 */
using System;
using System.IO;
using NatCorder;
using NatCorder.Clocks;
using NatCorder.Inputs;
using UnityEngine;
using CyveVik.Core.Constants;
using CyveVik.Core.Modules.VideoRecording.Components;
using PrinoNo.AssFramework.Core.Modules;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;

namespace CyveVik.Core.Modules.VideoRecording
{
    public class VideoRecordingModule : BaseModule<VideoRecordingModule>
    {
        public static event Action OnRecorded = () => { };
        public static string LastSavedPath { get; private set; }

        private static MP4Recorder _mp4Recorder;
        private static IDisposable _currentCameraInput;
        private static AudioInput _audioInput;

        public static void StartRecording(Camera cameraToRecord, Camera cameraAudio)
        {
            AudioListener audioListener = cameraAudio.GetComponent<AudioListener>();
            RenderTexture targetTexture = cameraToRecord.targetTexture;
            // A camera with a target texture records at the texture's size; otherwise it records
            // at the screen's size.
            int width = targetTexture != null ? targetTexture.width : Screen.width;
            int height = targetTexture != null ? targetTexture.height : Screen.height;
            int frameRate = 30;
            int sampleRate = AudioSettings.outputSampleRate;
            // The speaker mode's enum value serves as the channel count, for example 2 for stereo.
            int channelCount = (int)AudioSettings.speakerMode;
            var clock = new RealtimeClock();
            // The bitrate grows with pixel count: 1280x720 gives 921,600 times 2.85, which is
            // 2,626,560.
            _mp4Recorder = new MP4Recorder(width,
                height,
                frameRate,
                sampleRate,
                channelCount,
                RecordedHandler, (int)(width * height * 2.85f), 1);

            // A camera with a render texture needs the custom input, which copies that texture
            // into each frame.
            if (targetTexture != null)
            {
                _currentCameraInput = new CustomCameraInput(_mp4Recorder, clock, cameraToRecord);
            }
            else
            {
                _currentCameraInput = new CameraInput(_mp4Recorder, clock,
                    cameraToRecord);
            }

            _audioInput = new AudioInput(_mp4Recorder, clock, audioListener);
        }

        public static void StopRecording()
        {
            // The path is set before disposing, so it is in place when the recorder reports the
            // finished file.
            string fileName = DateTime.Now.Ticks + ".mp4";
            LastSavedPath = Path.Combine(Paths.CyveVikVideoPath, fileName);
            _audioInput.Dispose();
            _currentCameraInput.Dispose();
            _mp4Recorder.Dispose();
        }

        private static void RecordedHandler(string path)
        {
            PathsUtil.CreateDirectoryIfNotExist(Paths.CyveVikVideoPath);
            File.Move(path, LastSavedPath);
            OnRecorded.Invoke();
        }
    }
}
