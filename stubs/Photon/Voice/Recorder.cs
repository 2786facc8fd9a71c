// Stand-in for Photon Voice's Recorder (no audio): the microphone settings it is given, whether it records and
// transmits, and its interest group; its VoiceConnection tells the voice room. The level meter hears nothing.
// PhotonMicrophoneEnumerator lists the machine's microphones: the default one.
using UnityEngine;

namespace Photon.Voice.Unity {
  public class Recorder : MonoBehaviour {
    public enum MicType {
      Unity,
      Photon
    }

    private MicType _microphoneType;
    private int _photonMicrophoneDeviceId;
    private string _unityMicrophoneDevice;

    public static class PhotonMicrophoneEnumerator {
      private static readonly int[] DefaultMicrophone = { 0 };
      private static int[] _ids = new int[0];

      public static bool IsSupported => true;
      public static int Count => _ids.Length;

      public static void Refresh() => _ids = DefaultMicrophone;

      public static int IDAtIndex(int index) => _ids[index];
    }

    public float VoiceDetectionThreshold { get; set; }
    public bool ReactOnSystemChanges { get; set; }
    public bool ReliableMode { get; set; }
    public bool TransmitEnabled { get; set; }
    public byte InterestGroup { get; set; }
    public LevelMeter LevelMeter { get; } = new LevelMeter();

    // A change of microphone while recording takes effect on a restart.
    public bool RequiresRestart { get; private set; }

    internal bool IsRecording { get; private set; }

    public MicType MicrophoneType {
      get => _microphoneType;
      set => Change(ref _microphoneType, value);
    }

    public int PhotonMicrophoneDeviceId {
      get => _photonMicrophoneDeviceId;
      set => Change(ref _photonMicrophoneDeviceId, value);
    }

    public string UnityMicrophoneDevice {
      get => _unityMicrophoneDevice;
      set => Change(ref _unityMicrophoneDevice, value);
    }

    public void StartRecording() {
      IsRecording = true;
      RequiresRestart = false;
    }

    public void StopRecording() => IsRecording = false;

    public void RestartRecording() => StartRecording();

    private void Change<T>(ref T field, T value) {
      if (Equals(field, value)) return;
      field = value;
      RequiresRestart |= IsRecording;
    }
  }

  public sealed class LevelMeter {
    public float CurrentPeakAmp => 0f;
  }
}
