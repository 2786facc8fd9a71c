// Stand-in for Firebase.Firestore.Query, CollectionReference and DocumentReference (Unity SDK), over the in-memory store.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Firebase.Firestore {
  public class Query {
    private readonly Func<string, Dictionary<string, object>, bool>[] _filters;
    private readonly int _limit;

    internal Query(string collectionPath, Func<string, Dictionary<string, object>, bool>[] filters, int limit) {
      CollectionPath = collectionPath;
      _filters = filters;
      _limit = limit;
    }

    internal string CollectionPath { get; }

    public Query WhereEqualTo(string path, object value) {
      object wanted = ValueMapper.ToTree(value);
      return Where((id, data) => ValueMapper.TryGetField(data, path, out object field) && ValueMapper.Equal(field, wanted));
    }

    public Query WhereIn(FieldPath fieldPath, IEnumerable<object> values) {
      if (fieldPath != FieldPath.DocumentId) {
        throw new NotSupportedException("The stand-in filters WhereIn by FieldPath.DocumentId only");
      }
      var ids = new HashSet<string>(values.Select(v => v as string ?? (v as DocumentReference)?.Id));
      return Where((id, data) => ids.Contains(id));
    }

    public Query Limit(int limit) => new Query(CollectionPath, _filters, limit);

    public Task<QuerySnapshot> GetSnapshotAsync(Source source = Source.Default) {
      var documents = FirestoreStandIn.Find(CollectionPath, (id, data) => _filters.All(f => f(id, data)), _limit)
        .Select(d => new DocumentSnapshot(new DocumentReference(CollectionPath + "/" + d.Key), d.Value));
      return Task.FromResult(new QuerySnapshot(documents.ToList()));
    }

    private Query Where(Func<string, Dictionary<string, object>, bool> filter) =>
      new Query(CollectionPath, _filters.Append(filter).ToArray(), _limit);
  }

  public sealed class CollectionReference : Query {
    internal CollectionReference(string path) : base(path, new Func<string, Dictionary<string, object>, bool>[0], -1) { }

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
      Task.FromResult(new DocumentSnapshot(this, FirestoreStandIn.Read(Path)));

    public override string ToString() => Path;
  }
}
