// The client end of the server stand-in (stubs/Server): one TCP connection to the server at Address, JSON lines both
// ways. Ask waits for the reply to a request; what the server sends on its own queues up until the owner takes it.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ServerStandIn {
  public sealed class Connection {
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

    private readonly TcpClient _tcp;
    private readonly StreamWriter _writer;
    private readonly StreamReader _reader;
    private readonly ConcurrentQueue<JObject> _received = new ConcurrentQueue<JObject>();
    private readonly ConcurrentDictionary<long, TaskCompletionSource<JObject>> _waiting = new ConcurrentDictionary<long, TaskCompletionSource<JObject>>();
    private long _lastId;

    private Connection(TcpClient tcp) {
      _tcp = tcp;
      _writer = new StreamWriter(tcp.GetStream(), new UTF8Encoding(false)) { AutoFlush = true };
      _reader = new StreamReader(tcp.GetStream(), Encoding.UTF8);
      new Thread(Read) { IsBackground = true, Name = "Server connection" }.Start();
    }

    // The setting: the server's address, host:port; the ZMEET_SERVER environment variable, else this machine.
    public static string Address { get; set; } = Environment.GetEnvironmentVariable("ZMEET_SERVER") ?? "127.0.0.1:47047";

    internal bool IsOpen { get; private set; } = true;

    // A new connection to the server, or null when none answers.
    internal static Connection Open() {
      var tcp = new TcpClient();
      try {
        int colon = Address.LastIndexOf(':');
        tcp.Connect(Address.Substring(0, colon), int.Parse(Address.Substring(colon + 1)));
        return new Connection(tcp);
      } catch (SocketException) {
        tcp.Dispose();
        return null;
      }
    }

    public static bool Answers() {
      Connection connection = Open();
      connection?.Close();
      return connection != null;
    }

    // Sends a request and waits for its reply; a reply with an error throws it.
    internal JObject Ask(JObject request) {
      long id = Interlocked.Increment(ref _lastId);
      var reply = new TaskCompletionSource<JObject>(TaskCreationOptions.RunContinuationsAsynchronously);
      _waiting[id] = reply;
      request["id"] = id;
      Send(request);
      if (!reply.Task.Wait(Timeout)) throw new TimeoutException("The server did not answer.");
      JObject answer = reply.Task.Result;
      if (answer["error"] != null) throw new ServerException((string)answer["error"]);
      return answer;
    }

    // Sends a message that gets no reply; a closed connection drops it (its owner is told by the "closed" message).
    internal void Tell(JObject message) {
      try {
        Send(message);
      } catch (IOException) {
      }
    }

    internal bool TryTake(out JObject message) => _received.TryDequeue(out message);

    internal void Close() {
      IsOpen = false;
      _tcp.Close();
    }

    // A message as sent: dates stay strings, as they were written.
    internal static JObject Parse(string line) =>
      JObject.Load(new JsonTextReader(new StringReader(line)) { DateParseHandling = DateParseHandling.None });

    private void Send(JObject message) {
      string line = message.ToString(Formatting.None);
      lock (_writer) {
        try {
          _writer.WriteLine(line);
        } catch (ObjectDisposedException) {
          throw new IOException("The connection to the server is closed.");
        }
      }
    }

    private void Read() {
      try {
        for (string line; (line = _reader.ReadLine()) != null;) {
          JObject message = Parse(line);
          if (message["re"] != null && _waiting.TryRemove((long)message["re"], out TaskCompletionSource<JObject> reply)) {
            reply.SetResult(message);
          } else {
            _received.Enqueue(message);
          }
        }
      } catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException || e is JsonException) {
      }
      IsOpen = false;
      foreach (long id in _waiting.Keys) {
        if (_waiting.TryRemove(id, out TaskCompletionSource<JObject> reply)) reply.SetException(new IOException("The server closed the connection."));
      }
      _received.Enqueue(new JObject { ["ev"] = "closed" });
    }
  }

  internal sealed class ServerException : Exception {
    public ServerException(string message) : base(message) { }
  }
}
