// Stand-in for UnityEngine.JsonUtility: the fields Unity serializes (public or [SerializeField]), as JSON.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine.StandIn;

namespace UnityEngine {
  public static class JsonUtility {
    private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings {
      ContractResolver = new FieldsResolver(),
      ObjectCreationHandling = ObjectCreationHandling.Replace,
    };

    public static string ToJson(object obj) => ToJson(obj, false);

    public static string ToJson(object obj, bool prettyPrint) =>
      obj is null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, Settings);

    public static T FromJson<T>(string json) => string.IsNullOrEmpty(json) ? default : JsonConvert.DeserializeObject<T>(json, Settings);

    private sealed class FieldsResolver : DefaultContractResolver {
      protected override List<MemberInfo> GetSerializableMembers(Type objectType) =>
        SerializedFields.Of(objectType).Cast<MemberInfo>().ToList();

      protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization) {
        JsonProperty property = base.CreateProperty(member, memberSerialization);
        property.Readable = property.Writable = true;
        return property;
      }
    }
  }
}
