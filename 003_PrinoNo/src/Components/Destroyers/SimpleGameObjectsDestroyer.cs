/*
 * Destroys the listed GameObjects as soon as the component is enabled, and again on every
 * re-enable.
 */
using UnityEngine;

namespace PrinoNo.CoreLib.Components.Destroyers {
    [AddComponentMenu("PrinoNo/SimpleGameObjectsDestroyer")]
    public class SimpleGameObjectsDestroyer : BaseGameObjectsDestroyer {
        private void OnEnable() => DestroyAll();
    }
}
