/*
 * Static entry point that filters logging and shortcuts by a global DebugLevel. Calls act only
 * when the current level is at or above the given minimum. Logging goes through LogHelper, and
 * shortcuts go through a lazily created helper object.
 */
using System;
using UnityEngine;
using PrinoNo.DebugLib.Components;
using PrinoNo.DebugLib.Model.Enumerations;

namespace PrinoNo.DebugLib
{
    public static class Debugger
    {
        private static ShortcutActionsHelper _shortcutActionsHelper;

        /// <summary>
        /// Starts at None, so only None minimums pass until SetDebugLevel raises it.
        /// </summary>
        public static DebugLevel DebugLevel { get; private set; }

        public static void SetDebugLevel(DebugLevel debugLevel)
        {
            DebugLevel = debugLevel;
        }

        public static void Log(string text, DebugLevel minimumDebugLevel = DebugLevel.Medium)
        {
            if (IsSuitable(minimumDebugLevel))
            {
                LogHelper.Log(text);
            }
        }

        public static void AddShortcutAction(Action action, DebugLevel minimumDebugLevel, params KeyCode[] keyCodes)
        {
            // The level is checked at registration, so shortcuts added before raising the level
            // are dropped, not deferred.
            if (IsSuitable(minimumDebugLevel))
            {
                ShortcutActionsHelper.Add(action, keyCodes);
            }
        }

        /// <summary>
        /// With level Medium, a Low minimum passes and a High minimum is skipped.
        /// </summary>
        private static bool IsSuitable(DebugLevel minimumDebugLevel) => DebugLevel >= minimumDebugLevel;

        private static ShortcutActionsHelper ShortcutActionsHelper
        {
            get
            {
                // Created on first use, on a GameObject kept across scene loads, so registered
                // shortcuts survive them.
                if (_shortcutActionsHelper == null)
                {
                    var gameObject = new GameObject("Debugger");
                    UnityEngine.Object.DontDestroyOnLoad(gameObject);
                    _shortcutActionsHelper = gameObject.AddComponent<ShortcutActionsHelper>();
                }

                return _shortcutActionsHelper;
            }
        }
    }
}
