/*
 * Helpers that run queued callbacks through TryCatchUtil.TryInvoke and then empty the queue, plus
 * one that drops a registered callback and reports failure when an operation returns false.
 */
using System;
using System.Collections.Generic;
using PrinoNo.CoreLib.Data;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.Core.Model.Common.Utils
{
    public static class CallbacksUtil
    {
        /// <summary>
        /// On a false result the callback is taken out of the collection before onFail runs; on
        /// true nothing happens and the callback stays registered.
        /// </summary>
        public static void HandleResult<T>(bool result, ICollection<T> callbacks, T callback, Action onFail)
        {
            if (!result)
            {
                callbacks.Remove(callback);
                TryCatchUtil.TryInvoke(onFail);
            }
        }
        public static void DispatchAndClear(List<Action> actions)
        {
            TryCatchUtil.TryInvoke(actions);
            actions.Clear();
        }
        public static void DispatchSuccessAndClear(List<SuccessFailActions> actions)
        {
            actions.ForEach(a =>
            {
                TryCatchUtil.TryInvoke(a.OnSuccess);
            });
            // Only OnSuccess of each entry runs; the OnFail halves are discarded together with the
            // list.
            actions.Clear();
        }
        public static void DispatchFailAndClear(List<SuccessFailActions> actions)
        {
            actions.ForEach(a =>
            {
                TryCatchUtil.TryInvoke(a.OnFail);
            });
            actions.Clear();
        }
    }
}
