// Stand-in for UnityEngine.PlayerPrefs: values kept on the machine, in PlayerPrefs.json of the host's data folder
// (StandIn.Storage), read at each start and written on Save.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine.StandIn;

namespace UnityEngine {
  public static class PlayerPrefs {
    private const string FileName = "PlayerPrefs.json";
    private static readonly Dictionary<string, object> Values = new Dictionary<string, object>();

    static PlayerPrefs() {
      Storage.Opened += Read;
      Read();
    }

    public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
    public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
    public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
    public static void SetInt(string key, int value) => Values[key] = value;
    public static void SetFloat(string key, float value) => Values[key] = value;
    public static void SetString(string key, string value) => Values[key] = value;
    public static void Save() => Storage.Write(FileName, new JObject(Values.Select(v => new JProperty(v.Key, v.Value))).ToString());

    // A whole number is an int, a number with a point a float, else a string.
    private static void Read() {
      Values.Clear();
      string text = Storage.Read(FileName);
      if (text is null) return;
      foreach (JProperty p in JObject.Parse(text).Properties()) {
        Values[p.Name] = p.Value.Type == JTokenType.Integer ? (int)p.Value : p.Value.Type == JTokenType.Float ? (float)p.Value : (object)(string)p.Value;
      }
    }
  }
}
