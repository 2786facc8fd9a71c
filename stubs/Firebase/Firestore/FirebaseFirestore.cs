// Stand-in for Firebase.Firestore.FirebaseFirestore (Unity SDK): the entry point to the in-memory database.
using System;
using System.Linq;

namespace Firebase.Firestore {
  public enum Source { Default, Server, Cache }

  public sealed class FirebaseFirestore {
    private const string IdChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

    private FirebaseFirestore() { }

    public static FirebaseFirestore DefaultInstance { get; } = new FirebaseFirestore();

    public CollectionReference Collection(string path) => new CollectionReference(Join(null, path, true));

    public WriteBatch StartBatch() => new WriteBatch();

    // Appends a relative path; a collection path has an odd number of segments, a document path an even one.
    internal static string Join(string parent, string path, bool collection) {
      string full = string.IsNullOrEmpty(parent) ? path : parent + "/" + path;
      string[] segments = (full ?? "").Split('/');
      if (string.IsNullOrEmpty(path) || Array.Exists(segments, string.IsNullOrEmpty) || segments.Length % 2 == 0 != !collection) {
        throw new ArgumentException($"Invalid {(collection ? "collection" : "document")} path: '{full}'");
      }
      return full;
    }

    internal static string AutoId() => new string(Enumerable.Range(0, 20).Select(_ => IdChars[Random.Shared.Next(IdChars.Length)]).ToArray());
  }
}
