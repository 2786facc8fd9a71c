// Stand-in helper with no Firestore counterpart: the in-memory content of the database, which the host and tests
// may Clear or Load from JSON text { "collectionPath": { "docId": { "field": value } } }.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Firebase.Firestore {
  public static class FirestoreStandIn {
    private sealed class Doc {
      public string Collection;
      public string Id;
      public long Order;
      public Dictionary<string, object> Data;
    }

    // One write: Data null deletes; Update merges the fields by their dotted paths into an existing document.
    internal sealed class Write {
      public readonly string Path;
      public readonly Dictionary<string, object> Data;
      public readonly bool Update;

      public Write(string path, Dictionary<string, object> data, bool update) { Path = path; Data = data; Update = update; }
    }

    private static readonly object Gate = new object();
    private static readonly Dictionary<string, Doc> Docs = new Dictionary<string, Doc>();
    private static long _order;

    public static void Clear() {
      lock (Gate) {
        Docs.Clear();
      }
    }

    public static void Load(string json) {
      var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None };
      var writes = new List<Write>();
      foreach (JProperty collection in JObject.Load(reader).Properties()) {
        foreach (JProperty document in ((JObject)collection.Value).Properties()) {
          string path = FirebaseFirestore.Join(FirebaseFirestore.Join(null, collection.Name.Trim('/'), true), document.Name, false);
          writes.Add(new Write(path, (Dictionary<string, object>)FromJson(document.Value), false));
        }
      }
      lock (Gate) {
        Docs.Clear();
        Apply(writes);
      }
    }

    internal static Task Commit(IReadOnlyList<Write> writes) {
      try {
        lock (Gate) {
          Apply(writes);
        }
        return Task.CompletedTask;
      } catch (Exception exception) {
        return Task.FromException(exception);
      }
    }

    internal static Dictionary<string, object> Read(string path) {
      lock (Gate) {
        return Docs.TryGetValue(path, out Doc doc) ? (Dictionary<string, object>)ValueMapper.Copy(doc.Data) : null;
      }
    }

    // The documents of one collection that match, in the order they were created, as (id, copy of the data).
    internal static List<KeyValuePair<string, Dictionary<string, object>>> Find(
        string collection, Func<string, Dictionary<string, object>, bool> match, int limit) {
      lock (Gate) {
        return Docs.Values.Where(d => d.Collection == collection).OrderBy(d => d.Order).Where(d => match(d.Id, d.Data))
          .Take(limit < 0 ? int.MaxValue : limit)
          .Select(d => new KeyValuePair<string, Dictionary<string, object>>(d.Id, (Dictionary<string, object>)ValueMapper.Copy(d.Data)))
          .ToList();
      }
    }

    // All or nothing: an update of a missing document fails the whole commit.
    private static void Apply(IReadOnlyList<Write> writes) {
      var exists = new Dictionary<string, bool>();
      foreach (Write write in writes) {
        if (write.Update && !(exists.TryGetValue(write.Path, out bool e) ? e : Docs.ContainsKey(write.Path))) {
          throw new InvalidOperationException("No document to update: " + write.Path);
        }
        exists[write.Path] = write.Data != null;
      }
      Timestamp now = Timestamp.GetCurrentTimestamp();
      foreach (Write write in writes) {
        var data = (Dictionary<string, object>)ValueMapper.Copy(write.Data, now);
        if (data == null) {
          Docs.Remove(write.Path);
        } else if (write.Update) {
          foreach (KeyValuePair<string, object> field in data) {
            ValueMapper.SetField(Docs[write.Path].Data, field.Key, field.Value);
          }
        } else if (Docs.TryGetValue(write.Path, out Doc doc)) {
          doc.Data = data;
        } else {
          int cut = write.Path.LastIndexOf('/');
          Docs[write.Path] = new Doc { Collection = write.Path.Substring(0, cut), Id = write.Path.Substring(cut + 1), Order = ++_order, Data = data };
        }
      }
    }

    private static object FromJson(JToken token) {
      switch (token.Type) {
        case JTokenType.Object: return ((JObject)token).Properties().ToDictionary(p => p.Name, p => FromJson(p.Value));
        case JTokenType.Array: return token.Select(FromJson).ToList();
        case JTokenType.Integer: return (long)token;
        case JTokenType.Float: return (double)token;
        case JTokenType.Boolean: return (bool)token;
        case JTokenType.Null: return null;
        default: return token.ToString();
      }
    }
  }
}
