/*
 * Extension helpers over Dictionary and List: lookups that fall back to a created, default or
 * supplied value, removal that returns the element, and set-like comparisons done by linear
 * Contains calls.
 */
using System;
using System.Collections.Generic;

namespace PrinoNo.CoreLib.Utils.DotnetOnlyBased {
  public static class CollectionsUtil {
    /// <summary>
    /// funcInit runs only when the key is absent, and its result is stored, so later calls return
    /// the same value.
    /// </summary>
    public static TValue GetOrAdd<TKey, TValue>(this TKey key, Dictionary<TKey, TValue> dictionary, Func<TValue> funcInit) {
      if (!dictionary.ContainsKey(key)) dictionary[key] = funcInit.Invoke();
      return dictionary[key];
    }

    public static TValue GetOrAddNew<TKey, TValue>(this TKey key, Dictionary<TKey, TValue> dictionary) where TValue : class, new() {
      if (!dictionary.ContainsKey(key)) dictionary[key] = new TValue();
      return dictionary[key];
    }

    /// <summary>
    /// Stores default for an absent key, so the dictionary grows even though default is returned.
    /// </summary>
    public static TValue GetOrAddDefault<TKey, TValue>(TKey key, Dictionary<TKey, TValue> dictionary) {
      if (!dictionary.ContainsKey(key)) dictionary[key] = default;
      return dictionary[key];
    }

    /// <summary>
    /// This and the next two methods only read and never add the key.
    /// </summary>
    public static TValue GetOrNull<TKey, TValue>(this TKey key, Dictionary<TKey, TValue> dictionary) where TValue : class =>
      !dictionary.ContainsKey(key) ? null : dictionary[key];

    public static TValue GetOrValue<TKey, TValue>(TKey key, Dictionary<TKey, TValue> dictionary, TValue value) =>
      !dictionary.ContainsKey(key) ? value : dictionary[key];

    public static TValue GetOrDefault<TKey, TValue>(this TKey key, Dictionary<TKey, TValue> dictionary) =>
      !dictionary.ContainsKey(key) ? default : dictionary[key];

    /// <summary>
    /// Throws on an empty list; GetLastOrNull returns null instead.
    /// </summary>
    public static T GetLast<T>(IList<T> collection) => collection[collection.Count - 1];
    public static T GetLastOrNull<T>(IList<T> collection) where T : class => collection.Count > 0 ? GetLast(collection) : null;

    /// <summary>
    /// An index at or past Count falls back to element 0, so index 5 on three items returns the
    /// first; a negative index is not redirected.
    /// </summary>
    public static T GetOrFirst<T>(this IList<T> collection, int index) =>
      collection[index < collection.Count ? index : 0];

    public static T RemoveAndGetLast<T>(this IList<T> collection) {
      return RemoveAndGet(collection, collection.Count - 1);
    }

    public static T RemoveAndGet<T>(this IList<T> collection, int index) {
      var element = collection[index];
      collection.RemoveAt(index);
      return element;
    }

    /// <summary>
    /// Order and duplicate counts are ignored: [1,1,2] and [2,1] do not differ.
    /// </summary>
    public static bool AreDiffer<T>(List<T> x, List<T> y) => x.Exists(e => !y.Contains(e)) || y.Exists(e => !x.Contains(e));

    public static Dictionary<TKey, TValue> InitDictionary<TKey, TValue>(IEnumerable<TValue> list,
      Converter<TValue, TKey> converter) {
      var temp = new Dictionary<TKey, TValue>();
      // A null list yields an empty dictionary; values whose keys convert equal keep the last one.
      if (list is not null) foreach (var value in list) temp[converter(value)] = value;
      return temp;
    }

    public static List<T> GetAllExcept<T>(this List<T> source, List<T> except) => source.FindAll(c => !except.Contains(c));

    public static void AddIfNotContains<T>(this List<T> source, T item) {
      if (!source.Contains(item)) source.Add(item);
    }
  }
}
