/*
 * Wraps JsonUtility with pretty-printed output, passing the JSON through
 * JsonNameAttribute.ModifyJson for the type, with false after serializing and true before parsing.
 */
using UnityEngine;
using PrinoNo.CoreLib.Attributes;

namespace PrinoNo.CoreLib.Utils.UnityBased {
  public static class JsonUtil {
    public static string ToJson(object obj) {
      var json = JsonUtility.ToJson(obj, true);
      return JsonNameAttribute.ModifyJson(obj.GetType(), json, false);
    }

    public static T FromJson<T>(string json) {
      json = JsonNameAttribute.ModifyJson(typeof(T), json, true);
      return JsonUtility.FromJson<T>(json);
    }
  }
}
