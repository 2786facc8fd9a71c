/*
 * Extension helpers that toggle enabled flags or GameObject activity across lists, and fetch a
 * component or add it when missing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PrinoNo.CoreLib.Utils.UnityBased {
  public static class ComponentUtil {
    public static void SetState<T>(this List<T> behaviours, bool enabled) where T : Behaviour {
      behaviours.ForEach(b => b.enabled = enabled);
    }

    public static void SetGameObjectsState<T>(this List<T> components, bool state) where T : Component {
      components.ForEach(c => c.gameObject.SetActive(state));
    }

    public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component {
      var result = gameObject.GetComponent<T>();
      // Adds a new T only when none is found, so repeated calls return the same component.
      if (result == null) result = gameObject.AddComponent<T>();
      return result;
    }
  }
}
