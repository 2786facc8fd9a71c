/*
 * Keeps lists of registered objects and calls them each frame in the order they were added:
 * ProcessUpdate from Unity's Update and ProcessLateUpdate from LateUpdate. The static Add and
 * Remove reach the lists through Instance.
 */
using System.Collections.Generic;
using PrinoNo.AssFramework.App.Modules.PlayerLoop.Model.Interfaces;
using PrinoNo.CoreLib.Patterns.Singleton;

namespace PrinoNo.AssFramework.App.Modules.PlayerLoop {
    /// <summary>
    /// Calls the added objects every frame; adding and removing during the calls is safe
    /// </summary>
    public class PlayerLoopModule : LatentMonoSingleton<PlayerLoopModule> {
        private readonly List<IUpdateLooped> _updateLooped = new List<IUpdateLooped>();
        private readonly List<ILateUpdateLooped> _lateUpdateLooped = new List<ILateUpdateLooped>();

        /// <summary>
        /// Adding the same object twice makes it run twice a frame, and each Remove drops only one
        /// entry.
        /// </summary>
        public static void Add(IUpdateLooped looped) => Instance._updateLooped.Add(looped);

        public static void Remove(IUpdateLooped looped) => Instance._updateLooped.Remove(looped);

        public static void Add(ILateUpdateLooped looped) => Instance._lateUpdateLooped.Add(looped);

        public static void Remove(ILateUpdateLooped looped) => Instance._lateUpdateLooped.Remove(looped);

        private void Update() {
            // The loop walks a snapshot, so callbacks can add or remove objects without breaking
            // it. The Contains check skips objects removed earlier in the same frame, and objects
            // added during the loop first run next frame.
            foreach ( var looped in _updateLooped.ToArray() ) {
                if ( _updateLooped.Contains(looped) ) looped.ProcessUpdate();
            }
        }

        private void LateUpdate() {
            foreach ( var looped in _lateUpdateLooped.ToArray() ) {
                if ( _lateUpdateLooped.Contains(looped) ) looped.ProcessLateUpdate();
            }
        }
    }
}
