// Stand-in for Photon Realtime's Player and Room: a room's players by actor number, with their user ids and custom
// properties, and the room's own properties. Properties set here go to the server, which tells every player.
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Newtonsoft.Json.Linq;

namespace Photon.Realtime {
  public class Player {
    private readonly LoadBalancingClient _client;

    internal Player(LoadBalancingClient client, int actorNumber, string userId) {
      _client = client;
      ActorNumber = actorNumber;
      UserId = userId;
    }

    internal int ActorNumber { get; set; }
    internal JToken Voice { get; set; }

    // Null for the others when the room does not publish user ids.
    public string UserId { get; internal set; }
    public Hashtable CustomProperties { get; } = new Hashtable();

    // The local player's only: kept here, and sent to the room's players while in a room (a null value removes).
    public bool SetCustomProperties(Hashtable propertiesToSet) {
      if (this != _client.LocalPlayer) return false;
      InternalCacheProperties(propertiesToSet);
      if (_client.InRoom) _client.Tell("props", new JObject { ["props"] = LoadBalancingClient.Encode(propertiesToSet) });
      return true;
    }

    public void InternalCacheProperties(Hashtable properties) => LoadBalancingClient.Merge(CustomProperties, properties);
  }

  public class Room {
    private readonly LoadBalancingClient _client;

    internal Room(LoadBalancingClient client, string name, Hashtable properties) {
      _client = client;
      Name = name;
      CustomProperties = properties;
    }

    public string Name { get; }
    public Dictionary<int, Player> Players { get; } = new Dictionary<int, Player>();
    public Hashtable CustomProperties { get; }

    public bool SetCustomProperties(Hashtable propertiesToSet) {
      _client.Tell("roomProps", new JObject { ["props"] = LoadBalancingClient.Encode(propertiesToSet) });
      return true;
    }
  }
}
