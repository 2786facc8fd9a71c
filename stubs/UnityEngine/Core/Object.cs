// Stand-in for UnityEngine.Object: Unity's null semantics for destroyed objects, Instantiate, Destroy, finding.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine {
  public class Object {
    private static int _lastId;
    /// <summary>
    /// Ids here count up from 1 in order of construction, which Unity does not promise; Unity gives
    /// objects made at run time negative ids.
    /// </summary>
    private readonly int _id = ++_lastId;
    private string _name = "";

    internal bool IsDestroyed { get; set; }

    public string name {
      get => GetName();
      set => SetName(value);
    }

    internal virtual string GetName() => _name;
    internal virtual void SetName(string value) => _name = value;

    public int GetInstanceID() => _id;

    public static bool operator ==(Object a, Object b) {
      bool aNull = a is null || a.IsDestroyed;
      bool bNull = b is null || b.IsDestroyed;
      return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b) => !(a == b);

    public static implicit operator bool(Object o) => !(o is null) && !o.IsDestroyed;

    public override bool Equals(object other) => other is Object o ? this == o : other is null && IsDestroyed;

    public override int GetHashCode() => _id;

    public override string ToString() => $"{name} ({GetType().FullName})";

    public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null, false);

    public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);

    public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
      (T)Cloner.Instantiate(original, parent, worldPositionStays);

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
      Instantiate(original, position, rotation, null);

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object {
      var clone = (T)Cloner.Instantiate(original, parent, false, (position, rotation));
      return clone;
    }

    public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, false);

    public static void Destroy(Object obj) => Destroy(obj, 0f);

    public static void Destroy(Object obj, float t) {
      if (obj) {
        Engine.ScheduleDestroy(obj, t);
      }
    }

    public static void DestroyImmediate(Object obj) {
      if (obj) {
        Engine.DestroyNow(obj);
      }
    }

    public static void DontDestroyOnLoad(Object target) {
      GameObject go = target is Component c ? c.gameObject : target as GameObject;
      if (go) {
        go.transform.root.gameObject.DontDestroy = true;
      }
    }

    public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

    public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

    public static Object[] FindObjectsOfType(Type type) {
      var found = new List<Object>();
      foreach (GameObject go in Engine.Objects.ToArray()) {
        if (!go || !go.activeInHierarchy) continue;
        if (type.IsInstanceOfType(go)) found.Add(go);
        found.AddRange(go.Components.Where(type.IsInstanceOfType));
      }
      return found.ToArray();
    }
  }
}
