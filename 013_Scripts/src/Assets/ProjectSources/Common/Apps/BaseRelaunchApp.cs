/*
 * Finishing hides T's screens, sets the finished flag and notifies listeners; relaunching clears
 * the flag before launching again.
 */
using System;
using PrinoNo.AssFramework.App;

namespace CyveVik.App.Apps
{
    public abstract class BaseRelaunchApp<T> : BaseAppWithDebug
        where T : BaseApp
    {
        /// <summary>
        /// Static per closed generic type, so each T has its own event and finished flag.
        /// </summary>
        public static event Action<bool> OnFinished = i => { };

        public static bool IsFinished { get; private set; }

        public static void FinishApp(bool wasQuit = false)
        {
            IsFinished = true;
            GetScreensManager<T>().HideAll();
            OnFinished.Invoke(wasQuit);
        }

        public void RelaunchApp()
        {
            IsFinished = false;
            SetDebugLevel();
            LaunchApp();
        }
    }
}
