/*
 * Invokes delegates with zero to three arguments, skipping null ones and logging any exception to
 * the Unity console instead of letting it propagate. The collection overloads do this per element,
 * so one failure does not stop the rest.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PrinoNo.CoreLib.Utils.UnityBased {
  public static class TryCatchUtil {
    public static void TryInvoke(Action action) {
      try {
        if (action is not null) action.Invoke();
      } catch (Exception e) {
        // Logs and returns normally, so the caller gets no signal that the action failed.
        Debug.LogError(e);
      }
    }

    public static void TryInvoke<T>(this Action<T> action, T t) {
      try {
        if (action is not null) action.Invoke(t);
      } catch (Exception e) {
        Debug.LogError(e);
      }
    }

    public static void TryInvoke<T0, T1>(Action<T0, T1> action, T0 t0, T1 t1) {
      try {
        if (action is not null) action.Invoke(t0, t1);
      } catch (Exception e) {
        Debug.LogError(e);
      }
    }

    public static void TryInvoke<T0, T1, T2>(Action<T0, T1, T2> action, T0 t0, T1 t1, T2 t2) {
      try {
        if (action is not null) action.Invoke(t0, t1, t2);
      } catch (Exception e) {
        Debug.LogError(e);
      }
    }

    /// <summary>
    /// A null element is skipped, but a null collection throws from foreach outside any try.
    /// </summary>
    public static void TryInvoke(this IEnumerable<Action> actions) {
      foreach (var action in actions) {
        TryInvoke(action);
      }
    }

    public static void TryInvoke<T>(IEnumerable<Action<T>> actions, T t) {
      foreach (var action in actions) {
        TryInvoke(action, t);
      }
    }

    public static void TryInvoke<T0, T1>(IEnumerable<Action<T0, T1>> actions, T0 t0, T1 t1) {
      foreach (var action in actions) {
        TryInvoke(action, t0, t1);
      }
    }

    public static void TryInvoke<T0, T1, T2>(IEnumerable<Action<T0, T1, T2>> actions, T0 t0, T1 t1, T2 t2) {
      foreach (var action in actions) {
        TryInvoke(action, t0, t1, t2);
      }
    }
  }
}
