/*
 * Runs registered callbacks when their key shortcuts are pressed: Add stores each action with its
 * keys, and Update checks every entry once per frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace PrinoNo.DebugLib.Components
{
    public class ShortcutActionsHelper : MonoBehaviour
    {
        private readonly List<ShortcutAction> _shortcutActions = new List<ShortcutAction>();

        /// <summary>
        /// Pairs an action with keys; the action runs in each frame where
        /// InputUtil.IsKeysShortcutDown reports true for them.
        /// </summary>
        private class ShortcutAction
        {
            public Action Action { get; }
            public KeyCode[] KeyCodes { get; }

            public ShortcutAction(Action action, KeyCode[] keyCodes)
            {
                Action = action;
                KeyCodes = keyCodes;
            }

            public void InvokeIfKeysShortcutDown()
            {
                if (InputUtil.IsKeysShortcutDown(KeyCodes))
                {
                    Action.Invoke();
                }
            }
        }

        /// <summary>
        /// Duplicates are kept and run once each per press. Must not be called from inside an
        /// action, because List throws if it changes during the foreach in Update.
        /// </summary>
        public void Add(Action action, KeyCode[] keyCodes)
        {
            _shortcutActions.Add(new ShortcutAction(action, keyCodes));
        }

        private void Update()
        {
            foreach (var shortcutAction in _shortcutActions)
            {
                shortcutAction.InvokeIfKeysShortcutDown();
            }
        }
    }
}
