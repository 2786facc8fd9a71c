// Stand-in for AVPro Video's MediaPlayer (RenderHeads.Media.AVProVideo), a video decoder: it opens a url and reports
// its events as the player does (the first frame ready a frame after Play); nothing is decoded or drawn.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.StandIn;

namespace RenderHeads.Media.AVProVideo {
  public enum MediaPathType {
    AbsolutePathOrURL
  }

  public enum ErrorCode {
    None,
    LoadFailed
  }

  public class MediaPlayerEvent : UnityEvent<MediaPlayer, MediaPlayerEvent.EventType, ErrorCode> {
    public enum EventType {
      FirstFrameReady,
      Error,
      ResolutionChanged
    }
  }

  public interface ITextureProducer {
    Texture GetTexture();
    bool RequiresVerticalFlip();
  }

  // The path of the media opened.
  public class MediaPath {
    public MediaPath(string path) => Path = path;

    public string Path { get; }
  }

  public interface IMediaControl {
    bool IsPlaying();
    void SetLooping(bool looping);
    void SeekFast(float timeSeconds);
    void SetVolume(float volume);
  }

  public interface IMediaInfo {
    double GetDuration();
  }

  public class MediaPlayer : MonoBehaviour, IMediaControl, IMediaInfo {
    public class OptionsApple {
      public enum AudioMode {
        Unity
      }

      public enum TextureFormat {
        BGRA
      }

      public AudioMode audioMode;
      public TextureFormat textureFormat;
    }

    public class OptionsWindows {
      public Windows.VideoApi videoApi;
    }

    public MediaPlayerEvent Events { get; } = new MediaPlayerEvent();
    public OptionsApple PlatformOptionsIOS { get; } = new OptionsApple();
    public OptionsWindows PlatformOptionsWindows { get; } = new OptionsWindows();
    public IMediaControl Control => this;
    public IMediaInfo Info => this;
    public ITextureProducer TextureProducer => null;
    public MediaPath MediaPath => new MediaPath(_path);

    public bool AutoOpen { get; set; }
    public bool AutoStart { get; set; }
    public bool AudioMuted { get; set; }

    private string _path;
    private bool _isPlaying;

    public bool OpenMedia(MediaPathType pathType, string path, bool autoPlay = true) {
      _path = path;
      return !string.IsNullOrEmpty(path);
    }

    public void Play() {
      if (string.IsNullOrEmpty(_path) || _isPlaying) return;
      _isPlaying = true;
      Engine.Later(() => {
        if (this && _isPlaying) Events.Invoke(this, MediaPlayerEvent.EventType.FirstFrameReady, ErrorCode.None);
      });
    }

    public void Pause() => _isPlaying = false;

    public void Stop() => _isPlaying = false;

    public void CloseMedia() {
      _isPlaying = false;
      _path = null;
    }

    bool IMediaControl.IsPlaying() => _isPlaying;

    void IMediaControl.SetLooping(bool looping) { }

    void IMediaControl.SeekFast(float timeSeconds) { }

    void IMediaControl.SetVolume(float volume) { }

    // Nothing is decoded: the length of the media is not known.
    double IMediaInfo.GetDuration() => 0d;
  }
}

namespace RenderHeads.Media.AVProVideo.Windows {
  public enum VideoApi {
    WinRT
  }
}
