// Stand-in for PUN's PhotonNetwork (and its ServerSettings): the game's client of Photon's cloud (a
// LoadBalancingClient over the server stand-in) and its networked objects. Instantiate makes the object through the
// prefab pool on every client in the room, with the same view ids and owner (those who join later get it too); the
// owner's observed components are written ten times a second and read on the others' copies (a newcomer gets them
// all); leaving the room destroys the networked objects here.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Newtonsoft.Json.Linq;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.StandIn;

namespace Photon.Pun {
  public class ServerSettings {
    public AppSettings AppSettings = new AppSettings();
  }

  public static class PhotonNetwork {
    /// <summary>
    /// Streams are written on every third networking frame, counted in frames, whereas PUN times
    /// them by PhotonNetwork.SerializationRate.
    /// </summary>
    private const int FramesBetweenSerializations = 3;
    private const int ViewIdsPerPlayer = 1000;
    private static readonly Protocol16 Protocol = new Protocol16();
    private static readonly LoadBalancingClient Client = new LoadBalancingClient();
    private static readonly Dictionary<int, PhotonView> Views = new Dictionary<int, PhotonView>();
    private static readonly Dictionary<int, GameObject> Objects = new Dictionary<int, GameObject>();
    private static int _lastViewNumber;
    private static int _frames;

    static PhotonNetwork() {
      Client.EventReceived += Receive;
      Client.RoomLeft += () => DestroyAll(true);
      Engine.Networking += Serialize;
    }

    public static ServerSettings PhotonServerSettings { get; } = new ServerSettings();
    public static IPunPrefabPool PrefabPool { get; set; }

    public static AuthenticationValues AuthValues {
      get => Client.AuthValues;
      set => Client.AuthValues = value;
    }

    public static Player LocalPlayer => Client.LocalPlayer;
    public static Room CurrentRoom => Client.CurrentRoom;
    public static ClientState NetworkClientState => Client.State;
    public static bool IsConnected => Client.IsConnected;
    public static bool IsConnectedAndReady => Client.IsConnectedAndReady;
    public static bool InRoom => Client.InRoom;
    public static int CountOfPlayers => Client.CountOfPlayers;
    public static int CountOfPlayersInRooms => Client.CountOfPlayersInRooms;
    public static int CountOfPlayersOnMaster => Client.CountOfPlayers - Client.CountOfPlayersInRooms;

    public static void AddCallbackTarget(object target) => Client.AddCallbackTarget(target);

    public static void RemoveCallbackTarget(object target) => Client.RemoveCallbackTarget(target);

    public static bool ConnectUsingSettings() => Client.ConnectUsingSettings(PhotonServerSettings.AppSettings);

    public static void Disconnect() => Client.Disconnect();

    /// <summary>
    /// The lobby argument is ignored here; PUN passes it on to the server.
    /// </summary>
    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby) =>
      Client.OpJoinOrCreateRoom(new EnterRoomParams { RoomName = roomName, RoomOptions = roomOptions });

    public static bool LeaveRoom() => Client.OpLeaveRoom(false);

    public static bool SetPlayerCustomProperties(Hashtable customProperties) => LocalPlayer.SetCustomProperties(customProperties);

    public static void SetInterestGroups(byte[] disableGroups, byte[] enableGroups) => Client.OpChangeGroups(disableGroups, enableGroups);

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation) {
      if (!InRoom) {
        Debug.LogError("PhotonNetwork.Instantiate can only be called in a room.");
        return null;
      }
      // View ids count up from the actor number times 1000 and are never reused or checked against
      // that bound here, unlike PUN, which looks for a free id and fails when a player has none
      // left.
      var instantiation = new JObject {
        ["prefab"] = prefabName, ["view"] = LocalPlayer.ActorNumber * ViewIdsPerPlayer + _lastViewNumber + 1,
        ["pos"] = new JArray(position.x, position.y, position.z), ["rot"] = new JArray(rotation.x, rotation.y, rotation.z, rotation.w)
      };
      GameObject instance = Spawn(instantiation, LocalPlayer);
      _lastViewNumber += instance.GetComponentsInChildren<PhotonView>(true).Length;
      Client.Tell("instantiate", new JObject { ["object"] = instantiation });
      return instance;
    }

    // Destroys every networked object here; unless local only, the others destroy them too.
    public static void DestroyAll(bool localOnly) {
      // There is no master-client check here, unlike PUN's public DestroyAll, which only the
      // master client may call.
      if (!localOnly) Client.Tell("destroy", new JObject { ["views"] = new JArray(Views.Keys) });
      foreach (GameObject instance in Objects.Values.Distinct().ToList()) Destroy(instance);
    }

    private static GameObject Spawn(JObject instantiation, Player owner) {
      if (PrefabPool is null) throw new InvalidOperationException("PhotonNetwork.PrefabPool is not set.");
      float[] p = instantiation["pos"].Values<float>().ToArray(), r = instantiation["rot"].Values<float>().ToArray();
      GameObject instance = PrefabPool.Instantiate((string)instantiation["prefab"], new Vector3(p[0], p[1], p[2]), new Quaternion(r[0], r[1], r[2], r[3]));
      PhotonView[] views = instance.GetComponentsInChildren<PhotonView>(true);
      // The game's network prefabs all hold a view; a blank one, as this host builds it, gets one here.
      if (views.Length == 0) views = new[] { instance.AddComponent<PhotonView>() };
      for (var i = 0; i < views.Length; i++) {
        views[i].ViewID = (int)instantiation["view"] + i;
        views[i].Owner = owner;
        views[i].IsMine = owner == LocalPlayer;
        Views[views[i].ViewID] = views[i];
        Objects[views[i].ViewID] = instance;
      }
      if (!instance.activeSelf) instance.SetActive(true);
      return instance;
    }

    private static void Destroy(GameObject instance) {
      foreach (int view in Objects.Where(o => o.Value == instance).Select(o => o.Key).ToList()) {
        Objects.Remove(view);
        Views.Remove(view);
      }
      if (instance != null) PrefabPool.Destroy(instance);
    }

    private static void Receive(JObject message) {
      switch ((string)message["ev"]) {
        case "instantiate":
          if (CurrentRoom.Players.TryGetValue((int)message["actor"], out Player owner)) Spawn(message, owner);
          break;
        case "destroyed":
          foreach (int view in message["views"].Values<int>()) {
            if (Objects.TryGetValue(view, out GameObject instance)) Destroy(instance);
          }
          break;
        case "entered":
          // The newcomer gets every stream, changed or not.
          foreach (PhotonView view in Views.Values.Where(v => v != null)) view.LastSent = null;
          break;
        case "serialize":
          if (!Views.TryGetValue((int)message["view"], out PhotonView target) || target == null || target.IsMine) break;
          var stream = new PhotonStream(false, (object[])Protocol.Deserialize(Convert.FromBase64String((string)message["data"])));
          foreach (IPunObservable observed in target.ObservedComponents.Where(c => c != null).OfType<IPunObservable>()) {
            observed.OnPhotonSerializeView(stream, new PhotonMessageInfo());
          }
          break;
      }
    }

    // The owner's views, to the others that listen to each view's group: only what changed since it was last sent.
    private static void Serialize() {
      if (!InRoom || ++_frames % FramesBetweenSerializations != 0) return;
      foreach (PhotonView view in Views.Values.ToList()) {
        if (view == null || !view.IsMine || view.Synchronization == ViewSynchronization.Off || !view.isActiveAndEnabled) continue;
        var stream = new PhotonStream(true, null);
        foreach (IPunObservable observed in view.ObservedComponents.Where(c => c != null).OfType<IPunObservable>()) {
          observed.OnPhotonSerializeView(stream, new PhotonMessageInfo());
        }
        object[] values = stream.ToArray();
        string data = values.Length > 0 ? Convert.ToBase64String(Protocol.Serialize(values)) : null;
        // Every synchronization mode but Off sends only changed data here, whereas PUN's
        // Unreliable mode sends the stream each time.
        if (data is null || data == view.LastSent) continue;
        view.LastSent = data;
        Client.Tell("raise", new JObject {
          ["to"] = "others", ["group"] = view.Group,
          ["event"] = new JObject { ["ev"] = "serialize", ["view"] = view.ViewID, ["data"] = data }
        });
      }
    }
  }
}
