/*
 * Immutable pairing of a target object with the spin mode it requests, stored in the input control
 * model's spin list.
 */
using UnityEngine;
using CyveVik.App.Model.InputControl.Enumerations;

namespace CyveVik.App.Model.InputControl.Data
{
    public class SpinModeListItem
    {
        public GameObject Target { get; }
        public SpinMode SpinMode { get; }

        public SpinModeListItem(GameObject target, SpinMode spinMode)
        {
            Target = target;
            SpinMode = spinMode;
        }
    }
}
