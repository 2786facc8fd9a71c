// Stand-in for UnityEngine's audio output: the listener and the output's settings (nothing is heard).
namespace UnityEngine {
  public enum AudioSpeakerMode {
    Mono = 1,
    Stereo = 2
  }

  public class AudioListener : Behaviour { }

  public static class AudioSettings {
    public static int outputSampleRate => 48000;
    public static AudioSpeakerMode speakerMode => AudioSpeakerMode.Stereo;
  }
}
