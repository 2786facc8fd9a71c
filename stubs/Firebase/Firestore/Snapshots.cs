// Stand-in for Firebase.Firestore.DocumentSnapshot and QuerySnapshot (Unity SDK): copies of the data at read time.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Firebase.Firestore {
  public sealed class DocumentSnapshot {
    private readonly Dictionary<string, object> _data;

    internal DocumentSnapshot(DocumentReference reference, Dictionary<string, object> data) {
      Reference = reference;
      _data = data;
    }

    public DocumentReference Reference { get; }
    public string Id => Reference.Id;
    public bool Exists => _data != null;

    public T ConvertTo<T>() => _data == null ? default : (T)ValueMapper.FromTree(_data, typeof(T), Reference);

    public Dictionary<string, object> ToDictionary() => (Dictionary<string, object>)ValueMapper.Copy(_data);

    public T GetValue<T>(string path) {
      if (_data == null || !ValueMapper.TryGetField(_data, path, out object value)) {
        throw new InvalidOperationException($"Field '{path}' not found in document {Reference.Path}");
      }
      return (T)ValueMapper.FromTree(value, typeof(T));
    }
  }

  public sealed class QuerySnapshot : IEnumerable<DocumentSnapshot> {
    private readonly List<DocumentSnapshot> _documents;

    internal QuerySnapshot(List<DocumentSnapshot> documents) {
      _documents = documents;
    }

    public IEnumerable<DocumentSnapshot> Documents => _documents.AsReadOnly();
    public int Count => _documents.Count;

    public IEnumerator<DocumentSnapshot> GetEnumerator() => _documents.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }
}
