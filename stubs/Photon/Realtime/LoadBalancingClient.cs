// Stand-in for Photon Realtime's LoadBalancingClient, a client of Photon's cloud: over its own connection to the
// server stand-in (stubs/Server) it connects, joins or creates rooms and leaves them, keeps the room's players and
// properties, and calls its callback targets on the main thread, in the frame loop (UnityEngine.StandIn.Engine), as
// the server's messages come in. PUN (PhotonNetwork) and Voice (VoiceConnection) each hold one; so may a test.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ExitGames.Client.Photon;
using Newtonsoft.Json.Linq;
using ServerStandIn;
using UnityEngine;
using UnityEngine.StandIn;

namespace Photon.Realtime {
  public class LoadBalancingClient {
    private static readonly Protocol16 Protocol = new Protocol16();

    private readonly string _app;
    private readonly List<object> _targets = new List<object>();
    private readonly Queue<JObject> _local = new Queue<JObject>();
    private Connection _connection;
    private ClientState _state = ClientState.Disconnected;
    private bool _inFrameLoop;

    public LoadBalancingClient() : this("realtime") { }

    // The app: "realtime" for the game's rooms, "voice" for the voice rooms.
    internal LoadBalancingClient(string app) {
      _app = app;
      LocalPlayer = new Player(this, 0, null);
    }

    public event Action<ClientState, ClientState> StateChanged;

    // The server's messages about networked objects and streams, and players entering, for PUN.
    internal event Action<JObject> EventReceived;

    // The room is left (or the connection lost): PUN destroys the networked objects here.
    internal event Action RoomLeft;

    internal AuthenticationValues AuthValues { get; set; }

    public string UserId {
      get => AuthValues?.UserId;
      set {
        if (AuthValues is null) AuthValues = new AuthenticationValues(value);
        else AuthValues.UserId = value;
      }
    }

    public Player LocalPlayer { get; }
    public Room CurrentRoom { get; private set; }

    internal ClientState State {
      get => _state;
      private set {
        ClientState previous = _state;
        _state = value;
        if (previous != value) StateChanged?.Invoke(previous, value);
      }
    }

    public bool IsConnected => State != ClientState.Disconnected;
    public bool IsConnectedAndReady => State == ClientState.ConnectedToMasterServer || State == ClientState.Joined;
    public bool InRoom => State == ClientState.Joined;

    internal int CountOfPlayers { get; private set; }
    internal int CountOfPlayersInRooms { get; private set; }
    internal HashSet<byte> InterestGroups { get; } = new HashSet<byte>();

    public void AddCallbackTarget(object target) {
      if (!_targets.Contains(target)) _targets.Add(target);
    }

    /// <summary>
    /// This is internal here, though Realtime's RemoveCallbackTarget is public.
    /// </summary>
    internal void RemoveCallbackTarget(object target) => _targets.Remove(target);

    public bool ConnectUsingSettings(AppSettings appSettings) {
      if (State != ClientState.Disconnected) return false;
      if (!_inFrameLoop) {
        // The client services itself from the frame loop here, whereas Realtime's client handles
        // nothing until its owner calls Service.
        Engine.Networking += Service;
        _inFrameLoop = true;
      }
      State = ClientState.ConnectingToMasterServer;
      LocalPlayer.UserId = UserId;
      _connection = Connection.Open();
      if (_connection is null) {
        _local.Enqueue(Closed(DisconnectCause.ExceptionOnConnect));
      } else {
        // Only the app version is taken from the settings; the app id and server that the real
        // client reads from them play no part here.
        Tell("hello", new JObject { ["app"] = _app, ["version"] = appSettings?.AppVersion, ["user"] = UserId });
      }
      return true;
    }

    public void Disconnect() {
      if (_connection is null) return;
      _connection.Close();
      _connection = null;
      _local.Enqueue(Closed(DisconnectCause.DisconnectByClientLogic));
    }

    public bool OpJoinOrCreateRoom(EnterRoomParams enterRoomParams) {
      if (State != ClientState.ConnectedToMasterServer) return false;
      State = ClientState.Joining;
      Tell("join", new JObject {
        ["room"] = enterRoomParams.RoomName, ["publishUserId"] = enterRoomParams.RoomOptions?.PublishUserId ?? false,
        ["props"] = Encode(LocalPlayer.CustomProperties)
      });
      return true;
    }

    /// <summary>
    /// becomeInactive is ignored, so the player always leaves for good here.
    /// </summary>
    public bool OpLeaveRoom(bool becomeInactive) {
      if (!InRoom) return false;
      State = ClientState.Leaving;
      Tell("leave", new JObject());
      return true;
    }

    // Photon's rule: no list removes none, an empty list removes all. Group 0 reaches everyone anyway.
    public bool OpChangeGroups(byte[] groupsToRemove, byte[] groupsToAdd) {
      if (!InRoom) return false;
      if (groupsToRemove?.Length == 0) InterestGroups.Clear();
      InterestGroups.ExceptWith(groupsToRemove ?? new byte[0]);
      InterestGroups.UnionWith(groupsToAdd ?? new byte[0]);
      Tell("groups", new JObject {
        ["remove"] = groupsToRemove is null ? null : new JArray(groupsToRemove.Select(g => (int)g)),
        ["add"] = new JArray((groupsToAdd ?? new byte[0]).Select(g => (int)g))
      });
      return true;
    }

    internal void Tell(string op, JObject message) {
      message["op"] = op;
      _connection?.Tell(message);
    }

    // What came in since the last frame, in order.
    private void Service() {
      while (_local.Count > 0) Handle(_local.Dequeue());
      while (_connection != null && _connection.TryTake(out JObject message)) Handle(message);
    }

    private void Handle(JObject message) {
      Player player = CurrentRoom != null && message["actor"] != null && CurrentRoom.Players.TryGetValue((int)message["actor"], out Player p) ? p : null;
      switch ((string)message["ev"]) {
        case "connected":
          State = ClientState.ConnectedToMasterServer;
          Call<IConnectionCallbacks>(c => c.OnConnected());
          Call<IConnectionCallbacks>(c => c.OnConnectedToMaster());
          break;
        case "stats":
          CountOfPlayers = (int)message["players"];
          CountOfPlayersInRooms = (int)message["inRooms"];
          break;
        case "joined":
          LocalPlayer.ActorNumber = (int)message["actor"];
          CurrentRoom = new Room(this, (string)message["room"], Decode(message["props"]));
          foreach (JObject other in message["players"]) AddPlayer(other);
          InterestGroups.Clear();
          State = ClientState.Joined;
          if ((bool)message["created"]) Call<IMatchmakingCallbacks>(c => c.OnCreatedRoom());
          Call<IMatchmakingCallbacks>(c => c.OnJoinedRoom());
          foreach (JObject instantiation in message["objects"]) EventReceived?.Invoke(instantiation);
          break;
        case "joinFailed":
          State = ClientState.ConnectedToMasterServer;
          Call<IMatchmakingCallbacks>(c => c.OnJoinRoomFailed((short)message["code"], (string)message["message"]));
          break;
        case "entered" when CurrentRoom != null:
          Player entered = AddPlayer((JObject)message["player"]);
          Call<IInRoomCallbacks>(c => c.OnPlayerEnteredRoom(entered));
          EventReceived?.Invoke(message);
          break;
        case "left" when player != null:
          CurrentRoom.Players.Remove(player.ActorNumber);
          Call<IInRoomCallbacks>(c => c.OnPlayerLeftRoom(player));
          break;
        case "props" when player != null:
          Hashtable changed = Decode(message["props"]);
          Merge(player.CustomProperties, changed);
          Call<IInRoomCallbacks>(c => c.OnPlayerPropertiesUpdate(player, changed));
          break;
        case "roomProps" when CurrentRoom != null:
          Hashtable roomChanged = Decode(message["props"]);
          Merge(CurrentRoom.CustomProperties, roomChanged);
          Call<IInRoomCallbacks>(c => c.OnRoomPropertiesUpdate(roomChanged));
          break;
        case "voice" when player != null:
          player.Voice = message["voice"];
          break;
        case "leftRoom":
          LeaveRoomHere();
          Call<IMatchmakingCallbacks>(c => c.OnLeftRoom());
          State = ClientState.ConnectedToMasterServer;
          Call<IConnectionCallbacks>(c => c.OnConnectedToMaster());
          break;
        case "closed":
          _connection = null;
          bool wasInRoom = CurrentRoom != null;
          if (wasInRoom) LeaveRoomHere();
          State = ClientState.Disconnected;
          if (wasInRoom) Call<IMatchmakingCallbacks>(c => c.OnLeftRoom());
          var cause = (DisconnectCause)((int?)message["cause"] ?? (int)DisconnectCause.DisconnectByServerLogic);
          Call<IConnectionCallbacks>(c => c.OnDisconnected(cause));
          break;
        default:
          if (CurrentRoom != null) EventReceived?.Invoke(message);
          break;
      }
    }

    private Player AddPlayer(JObject description) {
      int actor = (int)description["actor"];
      Player player = actor == LocalPlayer.ActorNumber ? LocalPlayer : new Player(this, actor, (string)description["user"]);
      if (player != LocalPlayer) Merge(player.CustomProperties, Decode(description["props"]));
      player.Voice = description["voice"];
      CurrentRoom.Players[actor] = player;
      return player;
    }

    private void LeaveRoomHere() {
      CurrentRoom = null;
      RoomLeft?.Invoke();
    }

    private void Call<T>(Action<T> callback) {
      foreach (T target in _targets.OfType<T>().ToList()) {
        try {
          callback(target);
        } catch (Exception e) {
          Debug.LogException(e);
        }
      }
    }

    private static JObject Closed(DisconnectCause cause) => new JObject { ["ev"] = "closed", ["cause"] = (int)cause };

    // \ Section: properties on the wire: each value as Protocol16 bytes in base64; null removes the key -----------

    internal static JObject Encode(Hashtable properties) {
      var json = new JObject();
      foreach (KeyValuePair<object, object> property in properties) {
        // Keys travel as strings, so a non-string key reaches the others in its string form,
        // whereas Photon keeps the key's type.
        json[Convert.ToString(property.Key, CultureInfo.InvariantCulture)] =
          property.Value is null ? JValue.CreateNull() : Convert.ToBase64String(Protocol.Serialize(property.Value));
      }
      return json;
    }

    internal static Hashtable Decode(JToken json) {
      var properties = new Hashtable();
      foreach (JProperty property in ((JObject)json).Properties()) {
        properties[property.Name] = property.Value.Type == JTokenType.Null ? null : Protocol.Deserialize(Convert.FromBase64String((string)property.Value));
      }
      return properties;
    }

    internal static void Merge(Hashtable into, Hashtable changes) {
      foreach (KeyValuePair<object, object> change in changes) {
        if (change.Value is null) into.Remove(change.Key);
        else into[change.Key] = change.Value;
      }
    }
  }
}
