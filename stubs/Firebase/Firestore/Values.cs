// Stand-in for the Firestore value types and attributes (Unity SDK): Timestamp, FieldValue, FieldPath,
// [FirestoreData], [FirestoreProperty], [FirestoreDocumentId].
using System;

namespace Firebase.Firestore {
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
  public sealed class FirestoreDataAttribute : Attribute { }

  [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
  public sealed class FirestorePropertyAttribute : Attribute {
    public FirestorePropertyAttribute() { }

    public FirestorePropertyAttribute(string name) {
      Name = name;
    }

    public string Name { get; }
  }

  // Marks the member that receives the document's id on reading; it is not written.
  [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
  public sealed class FirestoreDocumentIdAttribute : Attribute { }

  // A point in time in UTC, to the microsecond as Firestore keeps it.
  public readonly struct Timestamp : IEquatable<Timestamp> {
    private readonly long _ticks;

    private Timestamp(long utcTicks) {
      _ticks = utcTicks - utcTicks % 10;
    }

    public static Timestamp GetCurrentTimestamp() => FromDateTime(DateTime.UtcNow);

    public static Timestamp FromDateTime(DateTime dateTime) =>
      new Timestamp(dateTime.Kind == DateTimeKind.Local ? dateTime.ToUniversalTime().Ticks : dateTime.Ticks);

    public static Timestamp FromDateTimeOffset(DateTimeOffset dateTimeOffset) => new Timestamp(dateTimeOffset.UtcTicks);

    public DateTime ToDateTime() => new DateTime(_ticks, DateTimeKind.Utc);
    public DateTimeOffset ToDateTimeOffset() => new DateTimeOffset(_ticks, TimeSpan.Zero);

    public bool Equals(Timestamp other) => _ticks == other._ticks;
    public override bool Equals(object obj) => obj is Timestamp other && Equals(other);
    public override int GetHashCode() => _ticks.GetHashCode();
    public override string ToString() => ToDateTime().ToString("yyyy-MM-ddTHH:mm:ss.ffffffZ");
  }

  // A sentinel in written data: the server puts its current time there when the write is applied.
  public sealed class FieldValue {
    private FieldValue() { }

    public static FieldValue ServerTimestamp { get; } = new FieldValue();
  }

  public sealed class FieldPath {
    private FieldPath() { }

    public static FieldPath DocumentId { get; } = new FieldPath();
  }
}
