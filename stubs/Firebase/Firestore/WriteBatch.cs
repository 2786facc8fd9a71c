// Stand-in for Firebase.Firestore.WriteBatch (Unity SDK): writes gathered, then applied at once on commit.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Firebase.Firestore {
  public sealed class WriteBatch {
    private readonly List<FirestoreStandIn.Write> _writes = new List<FirestoreStandIn.Write>();

    internal WriteBatch() { }

    public WriteBatch Set(DocumentReference documentReference, object documentData) {
      _writes.Add(SetWrite(documentReference, documentData));
      return this;
    }

    public WriteBatch Update(DocumentReference documentReference, IDictionary<string, object> updates) {
      _writes.Add(UpdateWrite(documentReference, updates));
      return this;
    }

    public WriteBatch Delete(DocumentReference documentReference) {
      _writes.Add(new FirestoreStandIn.Write(documentReference.Path, null, false));
      return this;
    }

    public Task CommitAsync() => FirestoreStandIn.Commit(_writes.ToArray());

    internal static FirestoreStandIn.Write SetWrite(DocumentReference reference, object data) =>
      new FirestoreStandIn.Write(reference.Path, ValueMapper.ToMap(data), false);

    internal static FirestoreStandIn.Write UpdateWrite(DocumentReference reference, IDictionary<string, object> updates) =>
      new FirestoreStandIn.Write(reference.Path, ValueMapper.ToMap(updates), true);
  }
}
