// The server stand-in's chat (Photon Chat's cloud): channels that keep their messages, subscribed to with a number of
// past messages to get, published to every subscriber (the sender too); private messages to a user id (the sender
// gets a copy). Channels are apart for each app version (a client's scope).
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ServerStandIn {
  /// <summary>
  /// Keeps channels by scope and name, with every published message, and answers each subscribe
  /// with success for every channel named, so a subscription never fails in this stub, unlike
  /// Photon Chat, whose subscribe result can mark a channel as not subscribed.
  /// </summary>
  internal sealed class Chat {
    private sealed class Channel {
      public readonly List<(string sender, JToken message)> Messages = new List<(string, JToken)>();
      public readonly List<Session> Subscribers = new List<Session>();
    }

    private readonly Dictionary<string, Channel> _channels = new Dictionary<string, Channel>();
    private readonly List<Session> _sessions = new List<Session>();

    public void Connected(Session session) => _sessions.Add(session);

    public void Subscribe(Session session, JArray names, int history) {
      session.Send(new JObject { ["ev"] = "subscribed", ["channels"] = names, ["results"] = new JArray(names.Select(_ => true)) });
      foreach (string name in names.Values<string>()) {
        Channel channel = Get(session, name);
        if (!channel.Subscribers.Contains(session)) channel.Subscribers.Add(session);
        var past = channel.Messages.Skip(history < 0 ? 0 : System.Math.Max(0, channel.Messages.Count - history)).ToList();
        if (past.Count > 0) session.Send(Messages(name, past));
      }
    }

    public void Unsubscribe(Session session, JArray names) {
      foreach (string name in names.Values<string>()) Get(session, name).Subscribers.Remove(session);
      session.Send(new JObject { ["ev"] = "unsubscribed", ["channels"] = names });
    }

    public void Publish(Session session, string name, JToken message) {
      Channel channel = Get(session, name);
      channel.Messages.Add((session.UserId, message));
      JObject published = Messages(name, new[] { (session.UserId, message) });
      foreach (Session subscriber in channel.Subscribers) subscriber.Send(published);
    }

    public void SendPrivate(Session session, string target, JToken message) {
      var sent = new JObject { ["ev"] = "private", ["sender"] = session.UserId, ["message"] = message, ["channel"] = session.UserId + ":" + target };
      foreach (Session other in _sessions.Where(s => s == session || s.Scope == session.Scope && s.UserId == target)) other.Send(sent);
    }

    public void Drop(Session session) {
      _sessions.Remove(session);
      foreach (Channel channel in _channels.Values) channel.Subscribers.Remove(session);
    }

    private Channel Get(Session session, string name) {
      string key = session.Scope + "/" + name;
      if (!_channels.TryGetValue(key, out Channel channel)) _channels[key] = channel = new Channel();
      return channel;
    }

    private static JObject Messages(string channel, IEnumerable<(string sender, JToken message)> messages) => new JObject {
      ["ev"] = "messages", ["channel"] = channel,
      ["senders"] = new JArray(messages.Select(m => m.sender)), ["messages"] = new JArray(messages.Select(m => m.message))
    };
  }
}
