// The server stand-in's rooms (Photon's cloud, for the game's and the voice's clients): join or create by name, leave;
// each player's actor number, user id, custom properties, interest groups and voice state; room properties; the
// others told of a player entering, leaving or disconnecting and of property changes; networked objects kept for
// those who join later and destroyed with their owner; events to the others, to all or to an interest group.
// Rooms, players and counts are apart for each app and app version (a client's scope).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ServerStandIn {
  internal sealed class Room {
    public string Key;
    public string Name;
    public bool PublishUserId;
    public int LastActor;
    public readonly List<Session> Members = new List<Session>();
    public readonly JObject Props = new JObject();
    public readonly List<JObject> Objects = new List<JObject>();
  }

  internal sealed class Rooms {
    private readonly Dictionary<string, Room> _rooms = new Dictionary<string, Room>();
    private readonly List<Session> _sessions = new List<Session>();

    public void Connected(Session session) {
      _sessions.Add(session);
      Stats(session.Scope);
    }

    public void Drop(Session session) {
      if (!_sessions.Remove(session)) return;
      Leave(session, false);
      Stats(session.Scope);
    }

    public void Run(Session session, string op, JObject request) {
      Room room = session.Room;
      if (op == "join") {
        Join(session, request);
        return;
      }
      if (room is null) throw new InvalidOperationException($"'{op}' needs a room.");
      switch (op) {
        case "leave":
          Leave(session, true);
          Stats(session.Scope);
          break;
        case "props":
          Merge(session.Props, (JObject)request["props"]);
          ToMembers(room, null, 0, new JObject { ["ev"] = "props", ["actor"] = session.Actor, ["props"] = request["props"] });
          break;
        case "roomProps":
          Merge(room.Props, (JObject)request["props"]);
          ToMembers(room, null, 0, new JObject { ["ev"] = "roomProps", ["props"] = request["props"] });
          break;
        case "groups":
          // Photon's rule: no list removes none, an empty list removes all.
          if (request["remove"] is JArray remove) {
            if (remove.Count == 0) session.Groups.Clear();
            foreach (int group in remove.Values<int>()) session.Groups.Remove(group);
          }
          session.Groups.UnionWith(request["add"]?.Values<int>() ?? new int[0]);
          break;
        case "instantiate":
          var instantiation = new JObject((JObject)request["object"]) { ["ev"] = "instantiate", ["actor"] = session.Actor };
          room.Objects.Add(instantiation);
          ToMembers(room, session, 0, instantiation);
          break;
        case "destroy":
          Destroy(room, session, request["views"].Values<int>());
          break;
        case "raise":
          var raised = new JObject((JObject)request["event"]) { ["actor"] = session.Actor };
          ToMembers(room, (string)request["to"] == "all" ? null : session, (int)request["group"], raised);
          break;
        case "voice":
          session.Voice = request["voice"];
          ToMembers(room, session, 0, new JObject { ["ev"] = "voice", ["actor"] = session.Actor, ["voice"] = session.Voice });
          break;
        default:
          throw new InvalidOperationException($"Unknown request '{op}'.");
      }
    }

    private void Join(Session session, JObject request) {
      string name = (string)request["room"];
      if (session.Room != null || session.Scope is null || string.IsNullOrEmpty(name)) {
        session.Send(new JObject { ["ev"] = "joinFailed", ["code"] = -1, ["message"] = "The client can't join a room now." });
        return;
      }
      string key = session.Scope + "/" + name;
      bool created = !_rooms.TryGetValue(key, out Room room);
      if (created) {
        _rooms[key] = room = new Room { Key = key, Name = name, PublishUserId = (bool?)request["publishUserId"] ?? false };
      }
      session.Room = room;
      session.Actor = ++room.LastActor;
      session.Props = (JObject)request["props"] ?? new JObject();
      session.Groups.Clear();
      session.Voice = null;
      room.Members.Add(session);
      session.Send(new JObject {
        ["ev"] = "joined", ["room"] = name, ["actor"] = session.Actor, ["created"] = created, ["props"] = room.Props,
        ["players"] = new JArray(room.Members.Select(m => Describe(room, m))), ["objects"] = new JArray(room.Objects)
      });
      ToMembers(room, session, 0, new JObject { ["ev"] = "entered", ["player"] = Describe(room, session) });
      Stats(session.Scope);
    }

    // Leaving or disconnecting: the others destroy the player's objects and are told it left.
    private void Leave(Session session, bool tellSelf) {
      Room room = session.Room;
      if (room is null) return;
      room.Members.Remove(session);
      session.Room = null;
      Destroy(room, session, room.Objects.Where(o => (int)o["actor"] == session.Actor).Select(o => (int)o["view"]).ToList());
      ToMembers(room, session, 0, new JObject { ["ev"] = "left", ["actor"] = session.Actor });
      if (room.Members.Count == 0) _rooms.Remove(room.Key);
      if (tellSelf) session.Send(new JObject { ["ev"] = "leftRoom" });
    }

    private static void Destroy(Room room, Session session, IEnumerable<int> views) {
      var destroyed = new JArray();
      foreach (int view in views) {
        if (room.Objects.RemoveAll(o => (int)o["view"] == view) > 0) destroyed.Add(view);
      }
      if (destroyed.Count > 0) ToMembers(room, session, 0, new JObject { ["ev"] = "destroyed", ["views"] = destroyed });
    }

    private static JObject Describe(Room room, Session member) => new JObject {
      ["actor"] = member.Actor, ["user"] = room.PublishUserId ? member.UserId : null, ["props"] = member.Props, ["voice"] = member.Voice
    };

    // To every member but the one left out, that listens to the interest group (group 0 reaches all).
    private static void ToMembers(Room room, Session leftOut, int group, JObject message) {
      foreach (Session member in room.Members.Where(m => m != leftOut && (group == 0 || m.Groups.Contains(group)))) {
        member.Send(message);
      }
    }

    private static void Merge(JObject into, JObject changes) {
      foreach (JProperty change in changes.Properties()) {
        if (change.Value.Type == JTokenType.Null) into.Remove(change.Name);
        else into[change.Name] = change.Value;
      }
    }

    // The players of a scope, and those of them in rooms, as Photon's master server tells its clients.
    private void Stats(string scope) {
      // These counts are sent at every change here, while Photon's master server sends them only
      // every few seconds.
      List<Session> clients = _sessions.Where(s => s.Scope == scope).ToList();
      var stats = new JObject { ["ev"] = "stats", ["players"] = clients.Count, ["inRooms"] = clients.Count(c => c.Room != null) };
      foreach (Session client in clients) client.Send(stats);
    }
  }
}
