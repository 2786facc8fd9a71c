/*
 * Extension helpers for Pool<T>.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PrinoNo.CoreLib.Patterns.Pool {
    public static class PoolUtil {
        /// <summary>
        /// Only the first call sets the prefab and container; later calls with different values
        /// change nothing.
        /// </summary>
        public static void InitIfNotYet<T>(this Pool<T> pool, T prefab, Transform container) where T : Component {
            if ( !pool.IsInit ) {
                pool.Init(prefab, container);
            }
        }

        /// <summary>
        /// Returns every item in the caller's list to the pool, then empties that list; the second
        /// overload only swaps the argument order.
        /// </summary>
        public static void DeactivateAndClear<T>(this List<T> items, Pool<T> itemsPool) where T : Component {
            items.ForEach(itemsPool.Deactivate);
            items.Clear();
        }

        public static void DeactivateAndClear<T>(this Pool<T> itemsPool, List<T> items) where T : Component =>
                DeactivateAndClear(items, itemsPool);
    }
}
