// Stand-in for Photon Voice's Speaker: the remote voice of one other player (no audio). It plays while that player
// transmits to group 0 or to a group that this client listens to.
using System;
using Photon.Realtime;
using UnityEngine;

namespace Photon.Voice.Unity {
  public class Speaker : MonoBehaviour {
    public Action<Speaker> OnRemoteVoiceRemoveAction;

    public Player Actor { get; internal set; }

    internal LoadBalancingClient Listener { get; set; }

    public bool IsPlaying {
      get {
        if (Actor?.Voice is null || Listener is null || (bool)Actor.Voice["transmitting"] != true) return false;
        var group = (byte)(int)Actor.Voice["group"];
        return group == 0 || Listener.InterestGroups.Contains(group);
      }
    }
  }
}
