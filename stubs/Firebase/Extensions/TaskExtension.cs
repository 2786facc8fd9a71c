// Stand-in for Firebase.Extensions.TaskExtension (Unity SDK): continuations on the main thread, here the caller's
// synchronization context if there is one, else inline when the task is already done.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Firebase.Extensions {
  public static class TaskExtension {
    private const TaskContinuationOptions Inline = TaskContinuationOptions.ExecuteSynchronously;

    /// <summary>
    /// Without a synchronization context, continuations run on the thread pool, not on Unity's main
    /// thread as they do in the SDK.
    /// </summary>
    private static TaskScheduler MainThread =>
      SynchronizationContext.Current != null ? TaskScheduler.FromCurrentSynchronizationContext() : TaskScheduler.Default;

    public static Task ContinueWithOnMainThread(this Task task, Action<Task> continuation) =>
      task.ContinueWith(continuation, CancellationToken.None, Inline, MainThread);

    public static Task<TResult> ContinueWithOnMainThread<TResult>(this Task task, Func<Task, TResult> continuation) =>
      task.ContinueWith(continuation, CancellationToken.None, Inline, MainThread);

    public static Task ContinueWithOnMainThread<T>(this Task<T> task, Action<Task<T>> continuation) =>
      task.ContinueWith(continuation, CancellationToken.None, Inline, MainThread);

    public static Task<TResult> ContinueWithOnMainThread<T, TResult>(this Task<T> task, Func<Task<T>, TResult> continuation) =>
      task.ContinueWith(continuation, CancellationToken.None, Inline, MainThread);
  }
}
