/*
 * Activates the first list when enabled and, if _toReverseOnDisable is set, applies the opposite
 * state when disabled.
 */
using UnityEngine;

namespace PrinoNo.CoreLib.Components.Activators
{
    [AddComponentMenu("PrinoNo/" + nameof(SimpleGameObjectsActivator))]
    public class SimpleGameObjectsActivator : BaseGameObjectsActivator
    {
        [SerializeField] private bool _oneShot;
        [SerializeField] private bool _toReverseOnDisable = true;

        private void OnEnable()
        {
            if (!_oneShot)
            {
                ActivateDeactivate(true);
            }
        }

        private void Start()
        {
            // Start runs once per component lifetime, so with _oneShot re-enabling does not
            // reapply activation, while disabling still reverses it.
            if (_oneShot)
            {
                ActivateDeactivate(true);
            }
        }

        private void OnDisable()
        {
            if (_toReverseOnDisable)
            {
                ActivateDeactivate(false);
            }
        }
    }
}
