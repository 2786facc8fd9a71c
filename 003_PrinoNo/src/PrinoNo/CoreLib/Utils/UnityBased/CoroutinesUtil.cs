/*
 * Schedules actions on a MonoBehaviour's coroutines after a delay in seconds or a number of
 * frames. The pending action is lost if the holder is destroyed or its GameObject deactivated,
 * since Unity stops its coroutines then.
 */
using System;
using System.Collections;
using UnityEngine;

namespace PrinoNo.CoreLib.Utils.UnityBased {
  public static class CoroutinesUtil {
    public static void CallAfter(this float seconds, MonoBehaviour coroutineHolder, Action action) {
      coroutineHolder.StartCoroutine(CallAfterCoroutine(seconds, action));
    }

    public static void CallAfter(this MonoBehaviour coroutineHolder, float seconds, Action action) =>
      CallAfter(seconds, coroutineHolder, action);

    public static void CallNextFrame(this MonoBehaviour coroutineHolder, Action action) =>
      CallAfterFrames(coroutineHolder, action, 1);

    /// <summary>
    /// With numFrames of 0 or less the loop never yields, so the action runs at once inside
    /// StartCoroutine.
    /// </summary>
    public static void CallAfterFrames(this MonoBehaviour coroutineHolder, Action action, int numFrames = 3) {
      coroutineHolder.StartCoroutine(CallAfterFramesCoroutine(action, numFrames));
    }

    public static void ShowAndHide(float seconds, MonoBehaviour coroutineHolder, GameObject gameObject) {
      // StartCoroutine cannot start on an inactive holder, so the object is not shown when the
      // hiding call could never run.
      if (!coroutineHolder.isActiveAndEnabled) return;
      gameObject.SetActive(true);
      CallAfter(seconds, coroutineHolder, () => gameObject.SetActive(false));
    }

    /// <summary>
    /// The handle is taken by ref so the caller's field is cleared and a later null check shows
    /// nothing is running.
    /// </summary>
    public static void StopIfNotNull(ref Coroutine coroutine, MonoBehaviour coroutineHolder) {
      if (coroutine is not null) {
        coroutineHolder.StopCoroutine(coroutine);
        coroutine = null;
      }
    }

    private static IEnumerator CallAfterCoroutine(float seconds, Action action) {
      yield return new WaitForSeconds(seconds);
      action.Invoke();
    }

    private static IEnumerator CallAfterFramesCoroutine(Action action, int numFrames) {
      for (var i = 0; i < numFrames; i++) {
        yield return null;
      }

      action.Invoke();
    }
  }
}
