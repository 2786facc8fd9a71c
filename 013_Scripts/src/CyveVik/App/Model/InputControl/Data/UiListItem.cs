/*
 * Immutable pairing of a UI object with the input mode it requests, stored in the input control
 * model's UI list.
 */
using UnityEngine;
using CyveVik.App.Model.InputControl.Enumerations;

namespace CyveVik.App.Model.InputControl.Data
{
    public class UiListItem
    {
        public GameObject Ui { get; }
        public UiInputMode UiInputMode { get; }

        public UiListItem(GameObject ui, UiInputMode uiInputMode)
        {
            Ui = ui;
            UiInputMode = uiInputMode;
        }
    }
}
