/*
 * Holds three global on/off display settings, each starting true, and raises one parameterless
 * event whenever any of them is set.
 */
using System;

namespace CyveVik.Core.Model.Settings
{
    public static class SettingsModel
    {
        /// <summary>
        /// Seeded with an empty handler so Invoke never runs on a null delegate.
        /// </summary>
        public static event Action OnSettingsChanged = () => {};

        public static bool AreBadgesEnabled { get; private set; } = true;
        public static bool ShowChatNotifications { get; private set; } = true;
        public static bool ShowHotKeys { get; private set; } = true;

        public static void ChangeBadgesEnabled(bool badgesEnabled)
        {
            // The event fires even when the new value equals the old one.
            AreBadgesEnabled = badgesEnabled;
            DispatchSettingsChanged();
        }

        public static void ChangeChatNotifications(bool toShow)
        {
            ShowChatNotifications = toShow;
            DispatchSettingsChanged();
        }

        public static void ChangeHotKeys(bool toShow)
        {
            ShowHotKeys = toShow;
            DispatchSettingsChanged();
        }

        private static void DispatchSettingsChanged()
        {
            OnSettingsChanged.Invoke();
        }
    }
}
