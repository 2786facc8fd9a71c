// Stand-in for UnityEngine.ResourceManagement.AsyncOperations: handles of the Addressables stand-in's operations,
// finished by the frame loop; a coroutine can yield one.
using System;
using System.Collections;

namespace UnityEngine.ResourceManagement.AsyncOperations {
  public enum AsyncOperationStatus { None, Succeeded, Failed }

  internal sealed class Operation {
    internal object Result;
    internal AsyncOperationStatus Status;
    internal Exception Exception;
    internal event Action Done;
    internal float StartTime = Time.time;

    internal bool IsDone => Status != AsyncOperationStatus.None;
    internal float Percent => IsDone ? 1f : Mathf.Clamp01((Time.time - StartTime) / StandIn.Assets.LoadTime);

    internal void Finish(Func<object> work) {
      try {
        Result = work();
        Status = AsyncOperationStatus.Succeeded;
      } catch (Exception e) {
        Exception = e;
        Status = AsyncOperationStatus.Failed;
        Debug.LogException(e);
      }
      Done?.Invoke();
    }

    internal void WhenDone(Action action) {
      if (IsDone) {
        action();
      } else {
        Done += action;
      }
    }
  }

  public struct DownloadStatus {
    public float Percent;
  }

  public struct AsyncOperationHandle : IEnumerator {
    internal readonly Operation Op;

    internal AsyncOperationHandle(Operation op) => Op = op;

    public object Result => Op?.Result;
    public bool IsDone => Op != null && Op.IsDone;
    public AsyncOperationStatus Status => Op?.Status ?? AsyncOperationStatus.None;
    public Exception OperationException => Op?.Exception;
    public float PercentComplete => Op?.Percent ?? 0f;

    public bool IsValid() => Op != null;

    public DownloadStatus GetDownloadStatus() => new DownloadStatus { Percent = PercentComplete };

    public event Action<AsyncOperationHandle> Completed {
      add {
        AsyncOperationHandle self = this;
        Op.WhenDone(() => value(self));
      }
      // Removing a Completed handler does nothing in this stub, unlike Addressables, where it
      // unsubscribes.
      remove { }
    }

    object IEnumerator.Current => null;
    bool IEnumerator.MoveNext() => !IsDone;
    void IEnumerator.Reset() { }
  }

  public struct AsyncOperationHandle<TObject> : IEnumerator {
    internal readonly Operation Op;

    internal AsyncOperationHandle(Operation op) => Op = op;

    public TObject Result => Op?.Result is TObject result ? result : default;
    public bool IsDone => Op != null && Op.IsDone;
    public AsyncOperationStatus Status => Op?.Status ?? AsyncOperationStatus.None;
    public Exception OperationException => Op?.Exception;
    public float PercentComplete => Op?.Percent ?? 0f;

    public bool IsValid() => Op != null;

    public event Action<AsyncOperationHandle<TObject>> Completed {
      add {
        AsyncOperationHandle<TObject> self = this;
        Op.WhenDone(() => value(self));
      }
      // As above, a removed handler still runs here.
      remove { }
    }

    public event Action<AsyncOperationHandle> CompletedTypeless {
      add => ((AsyncOperationHandle)this).Completed += value;
      // Removal is ignored here too.
      remove { }
    }

    public static implicit operator AsyncOperationHandle(AsyncOperationHandle<TObject> handle) => new AsyncOperationHandle(handle.Op);

    object IEnumerator.Current => null;
    bool IEnumerator.MoveNext() => !IsDone;
    void IEnumerator.Reset() { }
  }
}
