// Stand-in for UnityEngine.ScriptableObject: a data asset; CreateInstance sends Awake and OnEnable as Unity does.
using System;
using UnityEngine.StandIn;

namespace UnityEngine {
  public class ScriptableObject : Object {
    public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

    public static ScriptableObject CreateInstance(Type type) {
      var instance = (ScriptableObject)Activator.CreateInstance(type, true);
      Engine.Send(instance, "Awake");
      Engine.Send(instance, "OnEnable");
      return instance;
    }
  }
}
