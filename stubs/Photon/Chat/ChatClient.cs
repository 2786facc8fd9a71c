// Stand-in for Photon Chat's client, over its own connection to the server stand-in (stubs/Server): connect as the
// authentication values' user id (the app id is not checked; channels are apart for each app version), subscribe to
// channels with a number of past messages to get, publish to a channel's subscribers (the sender too), send private
// messages to a user id, unsubscribe, disconnect. What the server sends reaches the listener when the owner calls
// Service, as Photon Chat's client does.
using System.Linq;
using ExitGames.Client.Photon;
using Newtonsoft.Json.Linq;
using ServerStandIn;

namespace Photon.Chat {
  public enum ChatState {
    Disconnected,
    ConnectingToFrontEnd,
    ConnectedToFrontEnd
  }

  public interface IChatClientListener {
    void OnConnected();
    void OnSubscribed(string[] channels, bool[] results);
    void OnGetMessages(string channelName, string[] senders, object[] messages);
    void OnPrivateMessage(string sender, object message, string channelName);
  }

  public class AuthenticationValues {
    public AuthenticationValues(string userId) {
      UserId = userId;
    }

    public string UserId { get; }
  }

  public class ChatClient {
    private static readonly Protocol16 Protocol = new Protocol16();
    private readonly IChatClientListener _listener;
    private Connection _connection;

    public ChatClient(IChatClientListener listener) {
      _listener = listener;
    }

    public ChatState State { get; private set; }

    public bool Connect(string appId, string appVersion, AuthenticationValues authValues) {
      if (State != ChatState.Disconnected) return false;
      _connection = Connection.Open();
      if (_connection is null) return false;
      State = ChatState.ConnectingToFrontEnd;
      Tell("hello", new JObject { ["app"] = "chat", ["version"] = appVersion, ["user"] = authValues.UserId });
      return true;
    }

    public void Service() {
      while (_connection != null && _connection.TryTake(out JObject message)) {
        switch ((string)message["ev"]) {
          case "connected":
            State = ChatState.ConnectedToFrontEnd;
            _listener.OnConnected();
            break;
          case "subscribed":
            _listener.OnSubscribed(message["channels"].Values<string>().ToArray(), message["results"].Values<bool>().ToArray());
            break;
          case "messages":
            _listener.OnGetMessages((string)message["channel"], message["senders"].Values<string>().ToArray(), message["messages"].Select(Decode).ToArray());
            break;
          case "private":
            _listener.OnPrivateMessage((string)message["sender"], Decode(message["message"]), (string)message["channel"]);
            break;
          case "closed":
            Disconnect();
            break;
        }
      }
    }

    public bool Subscribe(string[] channels, int messagesFromHistory) =>
      Tell("subscribe", new JObject { ["channels"] = new JArray(channels), ["history"] = messagesFromHistory });

    public bool Unsubscribe(string[] channels) => Tell("unsubscribe", new JObject { ["channels"] = new JArray(channels) });

    public bool PublishMessage(string channelName, object message) =>
      Tell("publish", new JObject { ["channel"] = channelName, ["message"] = Encode(message) });

    public bool SendPrivateMessage(string target, object message) =>
      Tell("private", new JObject { ["target"] = target, ["message"] = Encode(message) });

    public void Disconnect() {
      if (_connection is null) return;
      _connection.Close();
      _connection = null;
      State = ChatState.Disconnected;
    }

    // Requests but hello wait for the connection.
    private bool Tell(string op, JObject message) {
      if (_connection is null || op != "hello" && State != ChatState.ConnectedToFrontEnd) return false;
      message["op"] = op;
      _connection.Tell(message);
      return true;
    }

    // A message on the wire: Protocol16 bytes in base64.
    private static string Encode(object message) => System.Convert.ToBase64String(Protocol.Serialize(message));

    private static object Decode(JToken message) => Protocol.Deserialize(System.Convert.FromBase64String((string)message));
  }
}
