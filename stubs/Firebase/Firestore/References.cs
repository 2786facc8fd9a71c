// Stand-in for Firebase.Firestore.Query, CollectionReference and DocumentReference (Unity SDK), over the server's database.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Firebase.Firestore {
  public class Query {
    private readonly JArray _filters;
    private readonly int _limit;

    internal Query(string collectionPath, JArray filters, int limit) {
      CollectionPath = collectionPath;
      _filters = filters;
      _limit = limit;
    }

    internal string CollectionPath { get; }

    public Query WhereEqualTo(string path, object value) =>
      Where(new JObject { ["path"] = path, ["value"] = ValueMapper.ToJson(ValueMapper.ToTree(value)) });

    public Query WhereIn(FieldPath fieldPath, IEnumerable<object> values) {
      if (fieldPath != FieldPath.DocumentId) {
        // This stub supports WhereIn only on the document id and throws otherwise, whereas
        // Firestore filters any field path this way.
        throw new NotSupportedException("The stand-in filters WhereIn by FieldPath.DocumentId only");
      }
      return Where(new JObject { ["ids"] = new JArray(values.Select(v => v as string ?? (v as DocumentReference)?.Id)) });
    }

    public Query Limit(int limit) => new Query(CollectionPath, _filters, limit);

    /// <summary>
    /// The Source argument is ignored here; Firestore can answer from its cache or only from the
    /// server.
    /// </summary>
    public Task<QuerySnapshot> GetSnapshotAsync(Source source = Source.Default) =>
      FirestoreStandIn.Run(() => new QuerySnapshot(FirestoreStandIn.Find(CollectionPath, _filters, _limit)
        .Select(d => new DocumentSnapshot(new DocumentReference(CollectionPath + "/" + d.Key), d.Value)).ToList()));

    private Query Where(JObject filter) => new Query(CollectionPath, new JArray(_filters.Append(filter)), _limit);
  }

  public sealed class CollectionReference : Query {
    internal CollectionReference(string path) : base(path, new JArray(), -1) { }

    public string Path => CollectionPath;

    public DocumentReference Document() => new DocumentReference(Path + "/" + FirebaseFirestore.AutoId());

    public DocumentReference Document(string path) => new DocumentReference(FirebaseFirestore.Join(Path, path, false));
  }

  public sealed class DocumentReference {
    internal DocumentReference(string path) {
      Path = path;
    }

    public string Path { get; }
    public string Id => Path.Substring(Path.LastIndexOf('/') + 1);

    public CollectionReference Collection(string path) => new CollectionReference(FirebaseFirestore.Join(Path, path, true));

    public Task SetAsync(object documentData) => FirestoreStandIn.Commit(new[] { WriteBatch.SetWrite(this, documentData) });

    public Task UpdateAsync(IDictionary<string, object> updates) => FirestoreStandIn.Commit(new[] { WriteBatch.UpdateWrite(this, updates) });

    public Task DeleteAsync() => FirestoreStandIn.Commit(new[] { new FirestoreStandIn.Write(Path, null, false) });

    public Task<DocumentSnapshot> GetSnapshotAsync(Source source = Source.Default) =>
      FirestoreStandIn.Run(() => new DocumentSnapshot(this, FirestoreStandIn.Read(Path)));

    public override string ToString() => Path;
  }
}
