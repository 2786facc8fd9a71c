/*
 * Runs actions on Unity's main thread. Any thread queues an Action under a lock, and Update on the
 * main thread takes the whole queue and invokes it as one batch. The queue lives in the lazily
 * found or created singleton, and CreateInstanceIfNotYet keeps that object across scene loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PrinoNo.CoreLib.Patterns.Singleton;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace PrinoNo.CoreLib.Components.Helpers {
    /// <summary>
    /// Helper ôjbect. It will be good idea to add this in main scene and mark it
    /// </summary>
    public sealed class ThreadHelper : LatentMonoSingleton<ThreadHelper> {
        private readonly List<Action> _actions = new List<Action>();

        public static void CreateInstanceIfNotYet() => DontDestroyOnLoad(Instance);

        public static void ExecuteOnMain(Action action) {
            var actions = Instance._actions;

            lock ( actions ) {
                actions.Add(action);
            }
        }

        private void Update() {
            Action[] actions;

            lock ( _actions ) {
                if ( _actions.Count <= 0 ) {
                    return;
                }

                actions = _actions.ToArray();
                _actions.Clear();
            }

            // The batch is invoked outside the lock, so an action can queue more work without
            // blocking, and that work runs on the next frame.
            actions.TryInvoke();
        }
    }
}
