/*
 * Derives global UI input and spin modes from lists of requests keyed by GameObject. Each push or
 * pop recomputes the mode as the highest enum value among remaining requests, falling back to Hud
 * or None when a list is empty.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CyveVik.App.Model.InputControl.Data;
using CyveVik.App.Model.InputControl.Enumerations;

namespace CyveVik.App.Model.InputControl
{
    public static class InputControlModel
    {
        public static UiInputMode UiInputMode { get; private set; } = UiInputMode.Hud;
        public static SpinMode SpinMode { get; private set; } = SpinMode.None;
        
        public static bool IsHudUiMode => UiInputMode == UiInputMode.Hud;
        public static bool IsHudOrMiddleUiMode => IsHudUiMode || UiInputMode == UiInputMode.Middle;

        /// <summary>
        /// Pushed items are never deduplicated; the same object may appear several times.
        /// </summary>
        private static readonly List<UiListItem> UiListItems = new List<UiListItem>();
        private static readonly List<SpinModeListItem> SpinModeListItems = new List<SpinModeListItem>();

        public static void PushToUiList(GameObject ui, UiInputMode uiInputMode)
        {
            UiListItems.Add(new UiListItem(ui, uiInputMode));
            UpdateUiInputMode();
        }

        public static void PopFromUiList(GameObject ui)
        {
            // Removes every entry for this object, so two pushes of one panel are undone by a
            // single pop, restoring Hud if nothing else remains.
            UiListItems.RemoveAll(i => i.Ui == ui);
            UpdateUiInputMode();
        }

        public static void PushToSpinModeList(GameObject target, SpinMode spinMode)
        {
            SpinModeListItems.Add(new SpinModeListItem(target, spinMode));
            UpdateUiSpinMode();
        }

        public static void PopFromSpinModeList(GameObject target)
        {
            SpinModeListItems.RemoveAll(i => i.Target == target);
            UpdateUiSpinMode();
        }

        private static void UpdateUiInputMode()
        {
            // Max compares enum underlying values, so the highest-valued mode wins regardless of
            // push order.
            UiInputMode = UiListItems.Count > 0
                ? UiListItems.Select(i => i.UiInputMode).Max()
                : UiInputMode.Hud;
        }

        private static void UpdateUiSpinMode()
        {
            SpinMode = SpinModeListItems.Count > 0
                ? SpinModeListItems.Select(i => i.SpinMode).Max()
                : SpinMode.None;
        }
    }
}
