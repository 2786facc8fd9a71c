// The editor's part of the Unity stand-in: the fields Unity serializes, filled on AddComponent as a scene or
// prefab would hold them (blank objects, empty lists), and the concrete type for an abstract field.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.StandIn {
  public static class SerializedFields {
    private const int MaxDepth = 12;
    private static readonly Dictionary<Type, FieldInfo[]> Cache = new Dictionary<Type, FieldInfo[]>();

    internal static FieldInfo[] Of(Type type) {
      if (Cache.TryGetValue(type, out FieldInfo[] fields)) return fields;
      var found = new List<FieldInfo>();
      for (Type t = type; t != null && t != typeof(object); t = t.BaseType) {
        found.AddRange(t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
          .Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))));
      }
      return Cache[type] = found.ToArray();
    }

    internal static bool IsSerializableClass(Type type) =>
      type.IsClass && !type.IsAbstract && type != typeof(string) && !typeof(Object).IsAssignableFrom(type) &&
      type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type);

    internal static Type Concrete(Type type) {
      if (!type.IsAbstract) return type;
      return AppDomain.CurrentDomain.GetAssemblies()
        .Where(a => !a.IsDynamic)
        .SelectMany(a => a.GetTypes())
        .Where(t => !t.IsAbstract && !t.ContainsGenericParameters && type.IsAssignableFrom(t))
        .OrderBy(t => t.Assembly == typeof(Object).Assembly)
        .ThenBy(t => t.FullName, StringComparer.Ordinal)
        .FirstOrDefault() ?? type;
    }

    internal static void Fill(Component owner) => Fill(owner, owner, 0);

    private static void Fill(object target, Component owner, int depth) {
      foreach (FieldInfo field in Of(target.GetType())) {
        if (field.GetValue(target) != null) continue;
        Type type = field.FieldType;
        object value = null;
        if (typeof(Object).IsAssignableFrom(type)) {
          // Unity's own controls point at no other control until the scene sets one (a toggle's group).
          if (field.DeclaringType.Assembly == typeof(Object).Assembly && typeof(Behaviour).IsAssignableFrom(type)) continue;
          value = Blank(type, field.Name.Replace("k__BackingField", "").Trim('<', '>'), owner);
        } else if (type.IsArray) {
          value = Array.CreateInstance(type.GetElementType(), 0);
        } else if (type == typeof(string)) {
          value = "";
        } else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
          value = Activator.CreateInstance(type);
        } else if (IsSerializableClass(type) && depth < MaxDepth && type.GetConstructor(Type.EmptyTypes) != null) {
          value = Activator.CreateInstance(type);
          Fill(value, owner, depth + 1);
        }
        if (value != null) field.SetValue(target, value);
      }
    }

    // A blank object for a field, as a scene holds it: a child object with the component, or a blank asset.
    public static Object Blank(Type type, string name, Component owner) {
      if (type.IsAbstract) {
        type = Concrete(type);
        if (type.IsAbstract) return null;
      }
      if (type == typeof(GameObject)) {
        return name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0 ? Asset(name) : Child(name, owner, true);
      }
      if (typeof(Component).IsAssignableFrom(type)) {
        if (Depth(owner.transform) >= MaxDepth) return null;
        if (type.Assembly != typeof(Object).Assembly) {
          for (Transform t = owner.transform.parent; t != null; t = t.parent) {
            Component ancestor = t.gameObject.GetComponent(type);
            if (ancestor) return ancestor;
          }
        }
        GameObject child = name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0 ? Asset(name) : Child(name, owner, !IsShownByCode(type));
        return type == typeof(Transform) ? child.transform : child.AddComponent(type);
      }
      Object blank = typeof(ScriptableObject).IsAssignableFrom(type)
        ? ScriptableObject.CreateInstance(type)
        : type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
          ? (Object)Activator.CreateInstance(type, true)
          : (Object)RuntimeHelpers.GetUninitializedObject(type);
      blank.name = name;
      return blank;
    }

    private static GameObject Child(string name, Component owner, bool active) {
      var child = new GameObject(name);
      child.SetActive(active);
      child.transform.SetParent(owner.transform, false);
      return child;
    }

    // A prefab is an asset, not a part of the scene: it gets no messages until the code instantiates it.
    public static GameObject Asset(string name) {
      var asset = new GameObject(name) { IsAsset = true };
      Engine.Objects.Remove(asset);
      return asset;
    }

    private static int Depth(Transform transform) => transform.parent is null ? 0 : Depth(transform.parent) + 1;

    // Subviews and popups are held hidden in the scenes: the code shows them itself.
    private static bool IsShownByCode(Type type) {
      for (Type t = type; t != null; t = t.BaseType) {
        string name = t.Name.Split('`')[0];
        if (name.EndsWith("Subview") || name.EndsWith("Popup")) return true;
      }
      return false;
    }
  }
}
