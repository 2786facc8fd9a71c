// Instantiate of the Unity stand-in: clones a GameObject with its children and its components' serialized
// field values; references inside the clone's hierarchy point at the clone's own objects, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.StandIn {
  internal static class Cloner {
    internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, (Vector3, Quaternion)? pose = null) {
      if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
      GameObject source = original is Component c ? c.gameObject : original as GameObject;
      if (source is null) {
        var copy = (Object)New(original.GetType());
        var map = new Dictionary<object, object>();
        CopyFields(original, copy, map, 0);
        copy.name = original.name + "(Clone)";
        return copy;
      }
      var mapping = new Dictionary<object, object>();
      GameObject clone = CloneObjects(source, mapping);
      clone.name = source.name + "(Clone)";
      foreach (KeyValuePair<object, object> pair in mapping.ToList()) {
        if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, mapping, 0);
      }
      clone.transform.SetParent(parent, worldPositionStays);
      if (pose.HasValue) clone.transform.SetPositionAndRotation(pose.Value.Item1, pose.Value.Item2);
      if (clone.activeInHierarchy) Engine.ActivationChanged(clone, true);
      return original is Component component ? (Object)mapping[component] : clone;
    }

    private static GameObject CloneObjects(GameObject source, Dictionary<object, object> mapping) {
      var clone = new GameObject(source.name);
      clone.SetActive(source.activeSelf);
      clone.tag = source.tag;
      clone.layer = source.layer;
      mapping[source] = clone;
      if (source.transform is RectTransform) clone.AddComponent<RectTransform>();
      clone.transform.localPosition = source.transform.localPosition;
      clone.transform.localRotation = source.transform.localRotation;
      clone.transform.localScale = source.transform.localScale;
      mapping[source.transform] = clone.transform;
      foreach (Component component in source.Components.Where(c => !(c is Transform))) {
        var copy = (Component)Activator.CreateInstance(component.GetType(), true);
        clone.Attach(copy);
        if (component is Behaviour behaviour) ((Behaviour)copy).enabled = behaviour.enabled;
        mapping[component] = copy;
      }
      foreach (Transform child in source.transform.Children) {
        CloneObjects(child.gameObject, mapping).transform.SetParent(clone.transform, false);
      }
      return clone;
    }

    private static object New(Type type) =>
      type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
        ? Activator.CreateInstance(type, true)
        : RuntimeHelpers.GetUninitializedObject(type);

    private static void CopyFields(object from, object to, Dictionary<object, object> mapping, int depth) {
      foreach (FieldInfo field in SerializedFields.Of(from.GetType())) {
        field.SetValue(to, Copy(field.GetValue(from), mapping, depth));
      }
    }

    private static object Copy(object value, Dictionary<object, object> mapping, int depth) {
      switch (value) {
        case null:
          return null;
        case Object obj:
          return mapping.TryGetValue(obj, out object mapped) ? mapped : obj;
        case Array array:
          Array arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
          for (var i = 0; i < array.Length; i++) arrayCopy.SetValue(Copy(array.GetValue(i), mapping, depth), i);
          return arrayCopy;
        case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
          var listCopy = (IList)Activator.CreateInstance(value.GetType());
          foreach (object item in list) listCopy.Add(Copy(item, mapping, depth));
          return listCopy;
        default:
          // A value whose type Unity does not serialize (a class without [Serializable], a
          // dictionary), or one nested more than ten levels deep, is returned as it is, so the
          // clone shares that instance with the original; Unity copies no such value, and the
          // clone's field keeps what its own initializer gave it.
          if (!SerializedFields.IsSerializableClass(value.GetType()) || depth > 10) return value;
          object copy = New(value.GetType());
          CopyFields(value, copy, mapping, depth + 1);
          return copy;
      }
    }
  }
}
