// Stand-in for UnityEngine.Events (UnityAction, UnityEvent, UnityEvent<T0>, UnityEvent<T0, T1, T2>): the listeners added at run time,
// called in order on Invoke; a listener whose target is a destroyed UnityEngine.Object is skipped, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events {
  public delegate void UnityAction();

  public delegate void UnityAction<T0>(T0 arg0);

  public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

  [Serializable]
  public abstract class UnityEventBase {
    private readonly List<Delegate> _calls = new List<Delegate>();

    public void RemoveAllListeners() => _calls.Clear();

    protected void AddCall(Delegate call) => _calls.Add(call);

    protected void RemoveCall(Delegate call) => _calls.RemoveAll(c => c.Equals(call));

    // The listeners to call now: those added while they run wait for the next Invoke.
    protected IEnumerable<T> Calls<T>() where T : Delegate {
      foreach (Delegate call in _calls.ToArray()) {
        if (call != null && !(call.Target is Object target && target == null)) yield return (T)call;
      }
    }
  }

  [Serializable]
  public class UnityEvent : UnityEventBase {
    public void AddListener(UnityAction call) => AddCall(call);

    public void RemoveListener(UnityAction call) => RemoveCall(call);

    public void Invoke() {
      foreach (UnityAction call in Calls<UnityAction>()) call();
    }
  }

  [Serializable]
  public class UnityEvent<T0> : UnityEventBase {
    public void AddListener(UnityAction<T0> call) => AddCall(call);

    public void RemoveListener(UnityAction<T0> call) => RemoveCall(call);

    public void Invoke(T0 arg0) {
      foreach (UnityAction<T0> call in Calls<UnityAction<T0>>()) call(arg0);
    }
  }

  [Serializable]
  public class UnityEvent<T0, T1, T2> : UnityEventBase {
    public void AddListener(UnityAction<T0, T1, T2> call) => AddCall(call);

    public void RemoveListener(UnityAction<T0, T1, T2> call) => RemoveCall(call);

    public void Invoke(T0 arg0, T1 arg1, T2 arg2) {
      foreach (UnityAction<T0, T1, T2> call in Calls<UnityAction<T0, T1, T2>>()) call(arg0, arg1, arg2);
    }
  }
}
