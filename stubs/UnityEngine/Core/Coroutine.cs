// Stand-in for UnityEngine.Coroutine and the instructions a coroutine yields.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
  public class YieldInstruction { }

  public sealed class Coroutine : YieldInstruction {
    internal readonly MonoBehaviour Owner;
    internal readonly IEnumerator Routine;
    internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
    internal object Waiting;
    internal int YieldFrame;
    internal float YieldTime;
    internal bool Done;

    internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
      Owner = owner;
      Routine = routine;
      Stack.Push(routine);
    }
  }

  public sealed class WaitForSeconds : YieldInstruction {
    internal readonly float Seconds;

    public WaitForSeconds(float seconds) => Seconds = seconds;
  }

  public sealed class WaitForEndOfFrame : YieldInstruction { }

  public abstract class CustomYieldInstruction : IEnumerator {
    public abstract bool keepWaiting { get; }
    public object Current => null;
    public bool MoveNext() => keepWaiting;
    public void Reset() { }
  }

  public sealed class WaitForSecondsRealtime : CustomYieldInstruction {
    private readonly float _seconds;
    private float _until = -1f;

    public WaitForSecondsRealtime(float time) => _seconds = time;

    public override bool keepWaiting {
      get {
        if (_until < 0f) _until = Time.realtimeSinceStartup + _seconds;
        return Time.realtimeSinceStartup < _until - 1e-5f;
      }
    }
  }

  public sealed class WaitUntil : CustomYieldInstruction {
    private readonly Func<bool> _predicate;

    public WaitUntil(Func<bool> predicate) => _predicate = predicate;

    public override bool keepWaiting => !_predicate();
  }

  public sealed class WaitWhile : CustomYieldInstruction {
    private readonly Func<bool> _predicate;

    public WaitWhile(Func<bool> predicate) => _predicate = predicate;

    public override bool keepWaiting => _predicate();
  }

  public class AsyncOperation : YieldInstruction {
    public bool isDone { get; internal set; }
    /// <summary>
    /// Progress jumps straight from 0 to 1 here, unlike Unity, which reports the operation's
    /// partial progress in between.
    /// </summary>
    public float progress => isDone ? 1f : 0f;
  }
}
