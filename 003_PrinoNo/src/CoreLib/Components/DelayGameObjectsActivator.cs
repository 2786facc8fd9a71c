/*
 * Activates the first list and deactivates the second after _delay, scheduled through
 * CoroutinesUtil.CallAfter on this component. With _oneShot the timer starts once, from Start;
 * otherwise each OnEnable starts it.
 */
using UnityEngine;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace PrinoNo.CoreLib.Components.Activators
{
    [AddComponentMenu("PrinoNo/" + nameof(DelayGameObjectsActivator))]
    public class DelayGameObjectsActivator : BaseGameObjectsActivator
    {
        [SerializeField] private float _delay;
        [SerializeField] private bool _oneShot;

        private void OnEnable()
        {
            if (!_oneShot)
            {
                ActivateDeactivateAfterDelay();
            }
        }

        private void Start()
        {
            if (_oneShot)
            {
                ActivateDeactivateAfterDelay();
            }
        }

        private void ActivateDeactivateAfterDelay()
        {
            // Nothing here reverts the states; the callback only ever passes true.
            CoroutinesUtil.CallAfter(_delay, this, () => { ActivateDeactivate(true); });
        }
    }
}
