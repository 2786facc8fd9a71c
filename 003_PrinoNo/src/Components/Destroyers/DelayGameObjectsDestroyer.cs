/*
 * Each time it is enabled, schedules DestroyAll through CoroutinesUtil.CallAfter with _delay on
 * this component.
 */
using UnityEngine;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace PrinoNo.CoreLib.Components.Destroyers {
    [AddComponentMenu("PrinoNo/DelayGameObjectsDestroyer")]
    public class DelayGameObjectsDestroyer : BaseGameObjectsDestroyer {
        [SerializeField] private float _delay;

        private void OnEnable() => CoroutinesUtil.CallAfter(_delay, this, DestroyAll);
    }
}
