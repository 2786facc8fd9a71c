/*
 * On Awake, moves the object to the scene root and keeps its world position.
 */
using UnityEngine;

namespace PrinoNo.CoreLib.Components.Helpers {
    public class SetNullParentHelper : MonoBehaviour {
        private void Awake() {
            transform.SetParent(null, true);
        }
    }
}
