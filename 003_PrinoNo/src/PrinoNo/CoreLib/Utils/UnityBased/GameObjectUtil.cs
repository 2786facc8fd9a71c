/*
 * Helpers for toggling, clearing, collecting components from and destroying GameObjects.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PrinoNo.CoreLib.Utils.UnityBased {
  public static class GameObjectUtil {
    public static bool IsActiveSelf(GameObject gameObject) => gameObject.activeSelf;

    public static void SetState(this List<GameObject> gameObjects, bool state) {
      gameObjects.ForEach(g => {
        // Null or destroyed entries are skipped rather than throwing.
        if (g != null) {
          g.SetActive(state);
        }
      });
    }

    /// <summary>
    /// SetActive is called only when activeSelf differs from the requested state.
    /// </summary>
    public static void ChangeStateIfNeed(this GameObject gameObject, bool state) {
      if (gameObject.activeSelf) {
        if (!state) {
          gameObject.SetActive(false);
        }
      } else {
        if (state) {
          gameObject.SetActive(true);
        }
      }
    }

    public static void RemoveChildren(GameObject parent) {
      var parentTransform = parent.transform;
      // DestroyImmediate removes the child at once, so childCount drops each pass and index 0
      // names the next child; a deferred Destroy would loop forever here.
      while (parentTransform.childCount > 0) {
        Object.DestroyImmediate(parentTransform.GetChild(0).gameObject);
      }
    }

    public static List<T> GetAllComponents<T>(IEnumerable<GameObject> gameObjects, bool includeChildren = true,
      bool includeInactive = true) {
      var result = new List<T>();
      foreach (var gameObject in gameObjects) {
        result.AddRange(includeChildren ? gameObject.GetComponentsInChildren<T>(includeInactive)
          : gameObject.GetComponents<T>());
      }

      return result;
    }

    /// <summary>
    /// The reference is nulled even if the object was already gone; Destroy itself takes effect at
    /// the end of the frame.
    /// </summary>
    public static void DestroyAndSetNull(ref GameObject gameObject) {
      if (gameObject != null) {
        Object.Destroy(gameObject);
      }

      gameObject = null;
    }
  }
}
