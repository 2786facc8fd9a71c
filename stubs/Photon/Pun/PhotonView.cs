// Stand-in for PUN's PhotonView: the network identity of an object that PhotonNetwork.Instantiate made (its view id,
// its owner); the owner's observed components write a stream that reaches the others' copies, to the view's group.
using System.Collections.Generic;
using Photon.Realtime;
using UnityEngine;

namespace Photon.Pun {
  public enum ViewSynchronization {
    Off,
    // Sent only when what the observers write differs from what was sent last.
    UnreliableOnChange
  }

  public class PhotonView : MonoBehaviour {
    public List<Component> ObservedComponents = new List<Component>();
    public ViewSynchronization Synchronization;
    // The interest group that the stream goes to (0: everyone in the room).
    public byte Group;

    internal int ViewID { get; set; }
    public Player Owner { get; internal set; }
    internal string LastSent { get; set; }

    public bool IsMine { get; internal set; }
  }
}
