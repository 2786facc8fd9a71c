// Stand-in for the Firestore SDK's converters: objects to plain value trees (maps, lists, long, double, bool,
// string, Timestamp, byte[], null) and back, by the [FirestoreProperty] members of [FirestoreData] types; value trees
// to JSON and back, as they travel to the server stand-in (a Timestamp, byte[] or the server time mark is tagged).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace Firebase.Firestore {
  internal static class ValueMapper {
    private sealed class Member {
      public string Name; public Type Type; public Func<object, object> Get; public Action<object, object> Set; public bool IsId;
    }

    private static readonly ConcurrentDictionary<Type, Member[]> MembersByType = new ConcurrentDictionary<Type, Member[]>();
    private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public static Dictionary<string, object> ToMap(object data) =>
      ToTree(data) as Dictionary<string, object>
      ?? throw new ArgumentException("Document data must be a map or a [FirestoreData] object, not " + (data?.GetType().Name ?? "null"));

    public static object ToTree(object value) {
      switch (value) {
        case null: return null;
        case string _: case bool _: case Timestamp _: case FieldValue _: return value;
        case byte[] bytes: return bytes.Clone();
        case Enum _: case sbyte _: case byte _: case short _: case ushort _: case int _: case uint _: case long _: case ulong _:
          return Convert.ToInt64(value, Inv);
        case float _: case double _: case decimal _: return Convert.ToDouble(value, Inv);
        // Any DateTime is taken here. Timestamp.FromDateTime converts a Local one to UTC and reads
        // an Unspecified one as UTC. The Firestore SDK's Timestamp.FromDateTime accepts only a
        // DateTime of kind Utc and throws an ArgumentException for the others.
        case DateTime dateTime: return Timestamp.FromDateTime(dateTime);
        case DateTimeOffset dateTimeOffset: return Timestamp.FromDateTimeOffset(dateTimeOffset);
        case IDictionary map: return map.Keys.Cast<object>().ToDictionary(k => Convert.ToString(k, Inv), k => ToTree(map[k]));
        case IEnumerable items: return items.Cast<object>().Select(ToTree).ToList();
        default: return MembersOf(value.GetType()).Where(m => m.Get != null && !m.IsId).ToDictionary(m => m.Name, m => ToTree(m.Get(value)));
      }
    }

    // A document's own id goes to its [FirestoreDocumentId] members (string or DocumentReference).
    public static object FromTree(object value, Type type, DocumentReference document = null) {
      if (type == typeof(object)) {
        return Copy(value);
      }
      Type underlying = Nullable.GetUnderlyingType(type);
      if (value == null) {
        return type.IsValueType && underlying == null ? Activator.CreateInstance(type) : null;
      }
      type = underlying ?? type;
      if (type == typeof(string)) {
        return value as string ?? Convert.ToString(value, Inv);
      }
      if (type.IsEnum) {
        return value is string name ? Enum.Parse(type, name) : Enum.ToObject(type, Convert.ToInt64(value, Inv));
      }
      if (type == typeof(Timestamp) || type == typeof(DateTime) || type == typeof(DateTimeOffset)) {
        Timestamp time = value is string text
          ? Timestamp.FromDateTimeOffset(DateTimeOffset.Parse(text, Inv, DateTimeStyles.AssumeUniversal))
          : (Timestamp)value;
        return type == typeof(DateTime) ? time.ToDateTime() : type == typeof(DateTimeOffset) ? time.ToDateTimeOffset() : (object)time;
      }
      if (type.IsPrimitive || type == typeof(decimal)) {
        return Convert.ChangeType(value, type, Inv);
      }
      switch (value) {
        case byte[] bytes when type == typeof(byte[]): return bytes.Clone();
        case Dictionary<string, object> map: return MapTo(map, type, document);
        case List<object> list: return ListTo(list, type);
      }
      throw new ArgumentException($"Can't convert a stored {value.GetType().Name} to {type.Name}");
    }

    private static object MapTo(Dictionary<string, object> map, Type type, DocumentReference document) {
      if (type.IsAssignableFrom(typeof(Dictionary<string, object>))) {
        return Copy(map);
      }
      Type[] args = type.IsGenericType ? type.GetGenericArguments() : null;
      if (args?.Length == 2 && typeof(IEnumerable).IsAssignableFrom(type)) {
        var dictionary = (IDictionary)Activator.CreateInstance(type.IsInterface ? typeof(Dictionary<,>).MakeGenericType(args) : type);
        foreach (KeyValuePair<string, object> pair in map) {
          dictionary[FromTree(pair.Key, args[0])] = FromTree(pair.Value, args[1]);
        }
        return dictionary;
      }
      object result = Activator.CreateInstance(type, true);
      foreach (Member member in MembersOf(type)) {
        if (member.Set != null && member.IsId && document != null) {
          member.Set(result, member.Type == typeof(DocumentReference) ? (object)document : document.Id);
        } else if (member.Set != null && !member.IsId && map.TryGetValue(member.Name, out object value)) {
          member.Set(result, FromTree(value, member.Type));
        }
      }
      return result;
    }

    private static object ListTo(List<object> list, Type type) {
      Type element = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : typeof(object);
      object[] items = list.Select(item => FromTree(item, element)).ToArray();
      if (type.IsArray) {
        Array array = Array.CreateInstance(element, items.Length);
        Array.Copy(items, array, items.Length);
        return array;
      }
      Type target = type.IsInterface ? typeof(List<>).MakeGenericType(element) : type;
      object collection = Activator.CreateInstance(target);
      MethodInfo add = target.GetMethod("Add", new[] { element });
      foreach (object item in items) {
        add.Invoke(collection, new[] { item });
      }
      return collection;
    }

    // A deep copy; with a time, FieldValue.ServerTimestamp becomes that time (the commit time).
    public static object Copy(object value, Timestamp? now = null) {
      switch (value) {
        case Dictionary<string, object> map: return map.ToDictionary(pair => pair.Key, pair => Copy(pair.Value, now));
        case List<object> list: return list.Select(item => Copy(item, now)).ToList();
        case byte[] bytes: return bytes.Clone();
        case FieldValue _ when now != null: return now.Value;
        default: return value;
      }
    }

    // Equality of stored values as Firestore compares them: 5 == 5L == 5.0.
    public static bool Equal(object a, object b) {
      if ((a is long || a is double) && (b is long || b is double)) {
        return a is long x && b is long y ? x == y : Convert.ToDouble(a, Inv) == Convert.ToDouble(b, Inv);
      }
      switch (a) {
        case Dictionary<string, object> x when b is Dictionary<string, object> y:
          return x.Count == y.Count && x.All(pair => y.TryGetValue(pair.Key, out object other) && Equal(pair.Value, other));
        case List<object> x when b is List<object> y: return x.Count == y.Count && x.Zip(y, Equal).All(same => same);
        case byte[] x when b is byte[] y: return x.SequenceEqual(y);
        default: return Equals(a, b);
      }
    }

    public static JToken ToJson(object tree) {
      switch (tree) {
        case Dictionary<string, object> map: return new JObject(map.Select(p => new JProperty(p.Key, ToJson(p.Value))));
        case List<object> list: return new JArray(list.Select(ToJson));
        case Timestamp time: return new JObject { ["$time"] = time.ToString() };
        case byte[] bytes: return new JObject { ["$bytes"] = Convert.ToBase64String(bytes) };
        case FieldValue _: return new JObject { ["$serverTime"] = true };
        default: return new JValue(tree);
      }
    }

    public static object FromJson(JToken token) {
      switch (token.Type) {
        case JTokenType.Object:
          var map = (JObject)token;
          if (map.Count == 1 && map["$time"] != null) return FromTree((string)map["$time"], typeof(Timestamp));
          if (map.Count == 1 && map["$bytes"] != null) return Convert.FromBase64String((string)map["$bytes"]);
          if (map.Count == 1 && map["$serverTime"] != null) return FieldValue.ServerTimestamp;
          return map.Properties().ToDictionary(p => p.Name, p => FromJson(p.Value));
        case JTokenType.Array: return token.Select(FromJson).ToList();
        case JTokenType.Integer: return (long)token;
        case JTokenType.Float: return (double)token;
        case JTokenType.Boolean: return (bool)token;
        case JTokenType.Null: return null;
        default: return token.ToString();
      }
    }

    // A field by its dotted path ("a.b.c").
    public static bool TryGetField(Dictionary<string, object> map, string path, out object value) {
      value = map;
      foreach (string key in path.Split('.')) {
        if (!(value is Dictionary<string, object> current) || !current.TryGetValue(key, out value)) {
          return false;
        }
      }
      return true;
    }

    public static void SetField(Dictionary<string, object> map, string path, object value) {
      string[] keys = path.Split('.');
      for (int i = 0; i < keys.Length - 1; i++) {
        if (!(map.TryGetValue(keys[i], out object next) && next is Dictionary<string, object> child)) {
          map[keys[i]] = child = new Dictionary<string, object>();
        }
        map = child;
      }
      map[keys[keys.Length - 1]] = value;
    }

    // The [FirestoreProperty] and [FirestoreDocumentId] properties and fields of a [FirestoreData] type and its base types, public or not.
    private static Member[] MembersOf(Type type) => MembersByType.GetOrAdd(type, t => {
      if (!t.IsDefined(typeof(FirestoreDataAttribute), true)) {
        throw new ArgumentException($"Unable to convert {t.FullName}: it is not a [FirestoreData] type");
      }
      var members = new List<Member>();
      const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
      for (Type c = t; c != null && c != typeof(object); c = c.BaseType) {
        foreach (PropertyInfo p in c.GetProperties(flags).Where(p => p.GetIndexParameters().Length == 0)) {
          Add(members, p, p.PropertyType, p.GetGetMethod(true) != null ? p.GetValue : null, p.GetSetMethod(true) != null ? p.SetValue : null);
        }
        foreach (FieldInfo f in c.GetFields(flags)) {
          Add(members, f, f.FieldType, f.GetValue, f.IsInitOnly ? null : f.SetValue);
        }
      }
      return members.ToArray();
    });

    private static void Add(List<Member> members, MemberInfo info, Type type, Func<object, object> get, Action<object, object> set) {
      var attribute = info.GetCustomAttribute<FirestorePropertyAttribute>(true);
      bool isId = info.IsDefined(typeof(FirestoreDocumentIdAttribute), true);
      string name = attribute?.Name ?? info.Name;
      if ((attribute != null || isId) && members.All(m => m.Name != name)) {
        members.Add(new Member { Name = name, Type = type, Get = get, Set = set, IsId = isId });
      }
    }
  }
}
