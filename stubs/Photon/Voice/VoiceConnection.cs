// Stand-in for Photon Voice's VoiceConnection: its own client of Photon's cloud for the voice rooms (no audio). While
// in a room, it tells the others whether the scene's Recorder records and transmits, and to which interest group;
// each other player who records gets a Speaker (SpeakerLinked), removed when that player stops or leaves.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Photon.Realtime;
using UnityEngine;

namespace Photon.Voice.Unity {
  public class VoiceConnection : MonoBehaviour {
    private readonly Dictionary<Player, Speaker> _speakers = new Dictionary<Player, Speaker>();
    private JObject _sent;

    public LoadBalancingClient Client { get; } = new LoadBalancingClient("voice");
    public AppSettings Settings;
    public ClientState ClientState => Client.State;

    public event Action<Speaker> SpeakerLinked;

    public bool ConnectUsingSettings() => Client.ConnectUsingSettings(Settings);

    private void Update() {
      SendRecorderState();
      LinkSpeakers();
    }

    private void SendRecorderState() {
      if (!Client.InRoom) {
        _sent = null;
        return;
      }
      var recorder = FindObjectOfType<Recorder>();
      var state = new JObject {
        ["recording"] = recorder != null && recorder.IsRecording, ["transmitting"] = recorder != null && recorder.TransmitEnabled,
        ["group"] = recorder != null ? recorder.InterestGroup : 0
      };
      if (_sent != null && JToken.DeepEquals(_sent, state)) return;
      _sent = state;
      Client.Tell("voice", new JObject { ["voice"] = state });
    }

    private void LinkSpeakers() {
      List<Player> recording = Client.InRoom
        ? Client.CurrentRoom.Players.Values.Where(p => p != Client.LocalPlayer && (bool?)(p.Voice as JObject)?["recording"] == true).ToList()
        : new List<Player>();
      foreach (Player gone in _speakers.Keys.Except(recording).ToList()) {
        Speaker speaker = _speakers[gone];
        _speakers.Remove(gone);
        speaker.OnRemoteVoiceRemoveAction?.Invoke(speaker);
        Destroy(speaker.gameObject);
      }
      foreach (Player player in recording.Where(p => !_speakers.ContainsKey(p))) {
        var speakerObject = new GameObject("Speaker " + player.UserId);
        speakerObject.transform.SetParent(transform, false);
        Speaker speaker = _speakers[player] = speakerObject.AddComponent<Speaker>();
        speaker.Actor = player;
        speaker.Listener = Client;
        SpeakerLinked?.Invoke(speaker);
      }
    }
  }
}
