/*
 * Registers each running app by its concrete type so GetScreensManager can reach its screens.
 * Awake stores the instance and builds an AppScreensManager from every BaseScreen below it,
 * inactive ones included. Start then calls PrepareApp before LaunchApp.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PrinoNo.AssFramework.App.Screens;
using PrinoNo.AssFramework.App.Screens.ScreensManager;

namespace PrinoNo.AssFramework.App {
    /// <summary>
    /// The app of a scene: its screens are its children; when the scene starts it is prepared, then launched
    /// </summary>
    public abstract class BaseApp : MonoBehaviour {
        private static readonly Dictionary<Type, BaseApp> RunningApps = new Dictionary<Type, BaseApp>();

        protected IScreensManager ScreensManager { get; private set; }

        /// <summary>
        /// Returns null when no app of type T is registered or the registered one was destroyed,
        /// since a destroyed UnityEngine.Object converts to false.
        /// </summary>
        public static IScreensManager GetScreensManager<T>() where T : BaseApp =>
                RunningApps.TryGetValue(typeof(T), out var app) && app ? app.ScreensManager : null;

        protected virtual void Awake() {
            RunningApps[GetType()] = this;
            ScreensManager = new AppScreensManager(GetComponentsInChildren<BaseScreen>(true));
        }

        protected virtual void Start() {
            PrepareApp();
            LaunchApp();
        }

        protected virtual void OnDestroy() {
            // Removes the entry only if it still points here, so an older instance being destroyed
            // leaves a newer one of the same type registered.
            if ( RunningApps.TryGetValue(GetType(), out var app) && app == this ) {
                RunningApps.Remove(GetType());
            }
        }

        protected abstract void PrepareApp();

        protected abstract void LaunchApp();
    }
}
