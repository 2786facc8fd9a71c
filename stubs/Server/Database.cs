// The server stand-in's Firestore database (the event backend): documents in memory, loaded from JSON text
// { "collectionPath": { "docId": { "field": value } } }; clients' writes, batches, reads and queries act on them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Firebase.Firestore;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ServerStandIn {
  internal sealed class Database {
    private sealed class Doc {
      public string Collection;
      public string Id;
      public long Order;
      public Dictionary<string, object> Data;
    }

    // One write: Data null deletes; Update merges the fields by their dotted paths into an existing document.
    private sealed class Write {
      public string Path;
      public Dictionary<string, object> Data;
      public bool Update;
    }

    private readonly Dictionary<string, Doc> _docs = new Dictionary<string, Doc>();
    private long _order;

    public void Load(string json) {
      var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None };
      var writes = new List<Write>();
      foreach (JProperty collection in JObject.Load(reader).Properties()) {
        foreach (JProperty document in ((JObject)collection.Value).Properties()) {
          string path = FirebaseFirestore.Join(FirebaseFirestore.Join(null, collection.Name.Trim('/'), true), document.Name, false);
          writes.Add(new Write { Path = path, Data = (Dictionary<string, object>)ValueMapper.FromJson(document.Value) });
        }
      }
      _docs.Clear();
      Apply(writes);
    }

    public void Commit(JArray writes) =>
      Apply(writes.Select(w => new Write {
        Path = (string)w["path"], Data = (Dictionary<string, object>)ValueMapper.FromJson(w["data"]), Update = (bool)w["update"]
      }).ToList());

    public JToken Read(string path) => _docs.TryGetValue(path, out Doc doc) ? ValueMapper.ToJson(doc.Data) : JValue.CreateNull();

    // The documents of one collection that match every filter ({ "path", "value" } or { "ids" }), in the order they
    // were created, as { "id", "data" }.
    public JArray Find(JObject query) {
      string collection = (string)query["collection"];
      List<Func<Doc, bool>> filters = query["filters"].Select(Filter).ToList();
      int limit = (int)query["limit"];
      return new JArray(_docs.Values.Where(d => d.Collection == collection).OrderBy(d => d.Order).Where(d => filters.All(f => f(d)))
        .Take(limit < 0 ? int.MaxValue : limit)
        .Select(d => new JObject { ["id"] = d.Id, ["data"] = ValueMapper.ToJson(d.Data) }));
    }

    private static Func<Doc, bool> Filter(JToken filter) {
      if (filter["ids"] is JArray ids) {
        var set = new HashSet<string>(ids.Values<string>());
        return d => set.Contains(d.Id);
      }
      string path = (string)filter["path"];
      object wanted = ValueMapper.FromJson(filter["value"]);
      return d => ValueMapper.TryGetField(d.Data, path, out object field) && ValueMapper.Equal(field, wanted);
    }

    // All or nothing: an update of a missing document fails the whole commit.
    private void Apply(IReadOnlyList<Write> writes) {
      var exists = new Dictionary<string, bool>();
      foreach (Write write in writes) {
        if (write.Update && !(exists.TryGetValue(write.Path, out bool e) ? e : _docs.ContainsKey(write.Path))) {
          throw new InvalidOperationException("No document to update: " + write.Path);
        }
        exists[write.Path] = write.Data != null;
      }
      Timestamp now = Timestamp.GetCurrentTimestamp();
      foreach (Write write in writes) {
        var data = (Dictionary<string, object>)ValueMapper.Copy(write.Data, now);
        if (data == null) {
          _docs.Remove(write.Path);
        } else if (write.Update) {
          foreach (KeyValuePair<string, object> field in data) {
            ValueMapper.SetField(_docs[write.Path].Data, field.Key, field.Value);
          }
        } else if (_docs.TryGetValue(write.Path, out Doc doc)) {
          doc.Data = data;
        } else {
          int cut = write.Path.LastIndexOf('/');
          _docs[write.Path] = new Doc { Collection = write.Path.Substring(0, cut), Id = write.Path.Substring(cut + 1), Order = ++_order, Data = data };
        }
      }
    }
  }
}
