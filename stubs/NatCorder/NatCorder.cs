// Stand-in for NatCorder, the device's video recorder: an MP4 recorder that takes the committed frames and, when
// disposed, writes its recording to a file and calls back with the file's path (the frames are counted, not encoded);
// its clock, the per-frame dispatch, and the camera and audio inputs that feed it.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;

namespace NatCorder {
  public interface IMediaRecorder : IDisposable {
    RenderTexture AcquireFrame();
    void CommitFrame(RenderTexture frame, long timestamp);
  }

  public class MP4Recorder : IMediaRecorder {
    private readonly int _width;
    private readonly int _height;
    private readonly int _frameRate;
    private readonly Action<string> _recordingCallback;
    private int _numFrames;
    private long _lastTimestamp;

    public MP4Recorder(int width, int height, int frameRate, int sampleRate, int channelCount,
      Action<string> recordingCallback, int bitrate, int keyframeInterval) {
      _width = width;
      _height = height;
      _frameRate = frameRate;
      _recordingCallback = recordingCallback;
    }

    public RenderTexture AcquireFrame() => new RenderTexture(_width, _height, 0);

    public void CommitFrame(RenderTexture frame, long timestamp) {
      _numFrames++;
      _lastTimestamp = timestamp;
    }

    public void Dispose() {
      string path = Path.Combine(Path.GetTempPath(), "recording_" + Guid.NewGuid().ToString("N") + ".mp4");
      File.WriteAllText(path, $"MP4 {_width}x{_height} {_frameRate} fps, {_numFrames} frames, {_lastTimestamp} ns\n");
      _recordingCallback?.Invoke(path);
    }
  }
}

namespace NatCorder.Clocks {
  public interface IClock {
    long Timestamp { get; }
  }

  // Nanoseconds of real time since the clock was made.
  public class RealtimeClock : IClock {
    private readonly System.Diagnostics.Stopwatch _stopwatch = System.Diagnostics.Stopwatch.StartNew();

    public long Timestamp => _stopwatch.ElapsedTicks * (1_000_000_000L / System.Diagnostics.Stopwatch.Frequency);
  }
}

namespace NatCorder.Dispatch {
  // Calls onFrame once a frame, at the end of the engine's frame.
  public static class DispatchUtility {
    private static Action _onFrame;
    private static bool _isRunning;

    public static event Action onFrame {
      add {
        _onFrame += value;
        if (!_isRunning) {
          _isRunning = true;
          Engine.Later(Dispatch);
        }
      }
      remove => _onFrame -= value;
    }

    private static void Dispatch() {
      _isRunning = _onFrame != null;
      if (!_isRunning) return;
      _onFrame.Invoke();
      Engine.Later(Dispatch);
    }
  }
}

namespace NatCorder.Inputs {
  // Commits a frame of the camera to the recorder once a frame.
  public class CameraInput : IDisposable {
    private readonly IMediaRecorder _recorder;
    private readonly Clocks.IClock _clock;

    public CameraInput(IMediaRecorder recorder, Clocks.IClock clock, Camera camera) {
      _recorder = recorder;
      _clock = clock;
      Dispatch.DispatchUtility.onFrame += CommitFrame;
    }

    public void Dispose() => Dispatch.DispatchUtility.onFrame -= CommitFrame;

    private void CommitFrame() => _recorder.CommitFrame(_recorder.AcquireFrame(), _clock.Timestamp);
  }

  // The audio of the listener (nothing is heard: no samples are committed).
  public class AudioInput : IDisposable {
    public AudioInput(IMediaRecorder recorder, Clocks.IClock clock, AudioListener audioListener) { }

    public void Dispose() { }
  }
}
