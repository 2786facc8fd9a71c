/*
 * Reads values stored as DataHolder<T> components under a GameObject, then by default destroys
 * that GameObject.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PrinoNo.CoreLib.Patterns.DataHolder {
    public static class DataHolderUtil {
        public static List<T> GetAllFrom<T>(
                this GameObject container,
                bool includeInactive = false,
                bool toDestroyContainer = true
        ) where T : new() {
            // GetComponentsInChildren also searches the container itself, and skips inactive
            // holders unless includeInactive is true.
            var list = new List<T>(
                    Array.ConvertAll(
                            container.GetComponentsInChildren<DataHolder<T>>(includeInactive),
                            h => h.HolderTarget
                    )
            );

            if ( toDestroyContainer ) {
                UnityEngine.Object.Destroy(container);
            }

            return list;
        }
    }
}
