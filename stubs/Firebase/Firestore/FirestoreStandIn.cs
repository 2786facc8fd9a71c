// Stand-in helper with no Firestore counterpart: the client's way to the database that the server stand-in
// (stubs/Server) holds for every client; the host and tests may Load its documents from JSON text
// { "collectionPath": { "docId": { "field": value } } }.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using ServerStandIn;

namespace Firebase.Firestore {
  public static class FirestoreStandIn {
    // One write: Data null deletes; Update merges the fields by their dotted paths into an existing document.
    internal sealed class Write {
      public readonly string Path;
      public readonly Dictionary<string, object> Data;
      public readonly bool Update;

      public Write(string path, Dictionary<string, object> data, bool update) { Path = path; Data = data; Update = update; }
    }

    private static readonly object Gate = new object();
    private static Connection _connection;

    public static void Load(string json) => Ask(new JObject { ["op"] = "db.load", ["json"] = json });

    internal static Task Commit(IReadOnlyList<Write> writes) => Run(() => Ask(new JObject {
      ["op"] = "db.commit",
      ["writes"] = new JArray(writes.Select(w => new JObject { ["path"] = w.Path, ["data"] = ValueMapper.ToJson(w.Data), ["update"] = w.Update }))
    }));

    internal static Dictionary<string, object> Read(string path) =>
      (Dictionary<string, object>)ValueMapper.FromJson(Ask(new JObject { ["op"] = "db.read", ["path"] = path })["data"]);

    // The documents of one collection that match every filter, in the order they were created, as (id, data).
    internal static List<KeyValuePair<string, Dictionary<string, object>>> Find(string collection, JArray filters, int limit) =>
      Ask(new JObject { ["op"] = "db.find", ["collection"] = collection, ["filters"] = filters, ["limit"] = limit })["docs"]
        .Select(d => new KeyValuePair<string, Dictionary<string, object>>((string)d["id"], (Dictionary<string, object>)ValueMapper.FromJson(d["data"])))
        .ToList();

    // The answer as a finished task: the stand-in asks the server at once.
    internal static Task<T> Run<T>(Func<T> ask) {
      try {
        return Task.FromResult(ask());
      } catch (Exception exception) {
        return Task.FromException<T>(exception);
      }
    }

    private static JObject Ask(JObject request) {
      Connection connection;
      lock (Gate) {
        if (_connection is null || !_connection.IsOpen) {
          _connection = Connection.Open() ?? throw new IOException("No database server answers at " + Connection.Address + ".");
        }
        connection = _connection;
      }
      return connection.Ask(request);
    }
  }
}
