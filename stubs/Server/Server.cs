// Stand-in for the servers that the client talks to, as one small program on this machine that every Player shares:
// the event backend (the Firestore database, the sign-in accounts) and Photon's cloud (rooms, voice rooms, chat).
// Each client holds one TCP connection; each line is a JSON message: a request { "op", "id"?, ... } gets the reply
// { "re": id, ... } or { "re": id, "error" }, and the server tells clients of others' doings with { "ev", ... }.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ServerStandIn {
  public sealed class Server {
    private readonly object _gate = new object();
    private readonly TcpListener _listener;
    private readonly Database _database = new Database();
    private readonly Accounts _accounts = new Accounts();
    private readonly Rooms _rooms = new Rooms();
    private readonly Chat _chat = new Chat();

    private Server(TcpListener listener) {
      _listener = listener;
    }

    public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

    // Listens at host:port (port 0: any free one) with the starting documents and accounts; throws when the address
    // is taken.
    public static Server Start(string address, string databaseJson, string accountsJson) {
      int colon = address.LastIndexOf(':');
      var listener = new TcpListener(IPAddress.Parse(address.Substring(0, colon)), int.Parse(address.Substring(colon + 1)));
      listener.Start();
      var server = new Server(listener);
      server._database.Load(databaseJson);
      server._accounts.Load(accountsJson);
      new Thread(server.Accept) { IsBackground = true, Name = "Server" }.Start();
      return server;
    }

    private void Accept() {
      while (true) {
        TcpClient tcp = _listener.AcceptTcpClient();
        new Thread(() => Serve(new Session(tcp))) { IsBackground = true, Name = "Server session" }.Start();
      }
    }

    private void Serve(Session session) {
      try {
        var reader = new StreamReader(session.Tcp.GetStream(), Encoding.UTF8);
        for (string line; (line = reader.ReadLine()) != null;) {
          JObject request = Connection.Parse(line);
          lock (_gate) {
            Handle(session, request);
          }
        }
      } catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is JsonException) {
      }
      lock (_gate) {
        _rooms.Drop(session);
        _chat.Drop(session);
      }
      session.Tcp.Close();
    }

    private void Handle(Session session, JObject request) {
      JObject reply;
      try {
        reply = Run(session, (string)request["op"], request) ?? new JObject();
      } catch (Exception e) {
        reply = new JObject { ["error"] = e.Message };
      }
      if (request["id"] != null) {
        reply["re"] = request["id"];
        session.Send(reply);
      }
    }

    private JObject Run(Session session, string op, JObject request) {
      switch (op) {
        case "hello":
          session.App = (string)request["app"];
          session.Scope = session.App + "/" + (string)request["version"];
          session.UserId = (string)request["user"];
          session.Send(new JObject { ["ev"] = "connected" });
          if (session.App == "chat") _chat.Connected(session);
          else _rooms.Connected(session);
          return null;
        case "db.load": _database.Load((string)request["json"]); return null;
        case "db.commit": _database.Commit((JArray)request["writes"]); return null;
        case "db.read": return new JObject { ["data"] = _database.Read((string)request["path"]) };
        case "db.find": return new JObject { ["docs"] = _database.Find(request) };
        case "auth.signUp": return _accounts.SignUp((string)request["email"], (string)request["password"]);
        case "auth.signIn": return _accounts.SignIn((string)request["email"], (string)request["password"]);
        case "auth.reset": _accounts.Find((string)request["email"]); return null;
        case "auth.password": _accounts.SetPassword((string)request["email"], (string)request["password"]); return null;
        case "auth.profile": _accounts.SetProfile((string)request["email"], (JObject)request["user"]); return null;
        case "subscribe": _chat.Subscribe(session, (JArray)request["channels"], (int)request["history"]); return null;
        case "unsubscribe": _chat.Unsubscribe(session, (JArray)request["channels"]); return null;
        case "publish": _chat.Publish(session, (string)request["channel"], request["message"]); return null;
        case "private": _chat.SendPrivate(session, (string)request["target"], request["message"]); return null;
        default: _rooms.Run(session, op, request); return null;
      }
    }
  }

  // One client's connection as the server sees it: who it is, and where it is in the rooms.
  internal sealed class Session {
    public readonly TcpClient Tcp;
    private readonly StreamWriter _writer;

    public Session(TcpClient tcp) {
      Tcp = tcp;
      _writer = new StreamWriter(tcp.GetStream(), new UTF8Encoding(false)) { AutoFlush = true };
    }

    public string App;
    public string Scope;
    public string UserId;
    public Room Room;
    public int Actor;
    public JObject Props;
    public JToken Voice;
    public readonly HashSet<int> Groups = new HashSet<int>();

    public void Send(JObject message) {
      string line = message.ToString(Formatting.None);
      lock (_writer) {
        try {
          _writer.WriteLine(line);
        } catch (Exception e) when (e is IOException || e is ObjectDisposedException) {
        }
      }
    }
  }
}
