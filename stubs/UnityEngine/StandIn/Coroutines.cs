// The coroutines of the Unity stand-in: each runs to its first yield at once, then resumes in the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.StandIn {
  internal static class Coroutines {
    private static readonly List<Coroutine> Running = new List<Coroutine>();

    internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine) {
      if (routine is null) throw new NullReferenceException("routine is null");
      if (!owner.gameObject.activeInHierarchy) {
        Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
        return null;
      }
      var coroutine = new Coroutine(owner, routine);
      Running.Add(coroutine);
      Step(coroutine);
      return coroutine;
    }

    internal static void Stop(Coroutine coroutine) {
      if (coroutine != null) coroutine.Done = true;
    }

    internal static void Stop(MonoBehaviour owner, IEnumerator routine) =>
      Running.Where(c => c.Owner == owner && c.Routine == routine).ToList().ForEach(Stop);

    internal static void StopAll(MonoBehaviour owner) =>
      Running.Where(c => ReferenceEquals(c.Owner, owner)).ToList().ForEach(Stop);

    internal static void Clear() => Running.Clear();

    internal static void Resume(bool endOfFrame) {
      foreach (Coroutine coroutine in Running.ToArray()) {
        if (!coroutine.Done && IsReady(coroutine, endOfFrame)) Step(coroutine);
      }
      Running.RemoveAll(c => c.Done);
    }

    private static bool IsReady(Coroutine coroutine, bool endOfFrame) {
      object waiting = coroutine.Waiting;
      if (waiting is WaitForEndOfFrame) return endOfFrame;
      if (endOfFrame || Time.frameCount <= coroutine.YieldFrame) return false;
      switch (waiting) {
        case WaitForSeconds wait:
          return Time.time >= coroutine.YieldTime + wait.Seconds - 1e-5f;
        case Coroutine other:
          return other.Done;
        case AsyncOperation operation:
          return operation.isDone;
        default:
          // Any other yielded value, a WaitForFixedUpdate included, resumes in the next frame
          // after Update here; Unity resumes a WaitForFixedUpdate after the physics step, before
          // Update.
          return true;
      }
    }

    private static void Step(Coroutine coroutine) {
      while (!coroutine.Done) {
        IEnumerator top = coroutine.Stack.Peek();
        bool moved;
        try {
          moved = top.MoveNext();
        } catch (Exception e) {
          Debug.LogException(e);
          coroutine.Done = true;
          return;
        }
        if (!moved) {
          coroutine.Stack.Pop();
          coroutine.Done = coroutine.Stack.Count == 0;
          continue;
        }
        if (top.Current is IEnumerator nested && !(top.Current is Coroutine)) {
          coroutine.Stack.Push(nested);
          continue;
        }
        coroutine.Waiting = top.Current;
        coroutine.YieldFrame = Time.frameCount;
        coroutine.YieldTime = Time.time;
        return;
      }
    }
  }
}
