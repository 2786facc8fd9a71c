/*
 * Drives the two object lists from a ConditionsContainer: Awake finds the container if none is
 * assigned, initializes it, subscribes to its change event and applies the current state at once;
 * OnDestroy unsubscribes.
 */
using UnityEngine;
using PrinoNo.CoreLib.Components.Conditions;

namespace PrinoNo.CoreLib.Components.Activators
{
    [RequireComponent(typeof(ConditionsContainer))]
    [AddComponentMenu("PrinoNo/" + nameof(ConditionGameObjectsActivator))]
    public sealed class ConditionGameObjectsActivator : BaseGameObjectsActivator
    {
        [SerializeField] private ConditionsContainer _conditionsContainer;
        
        private void Awake()
        {
            _conditionsContainer = _conditionsContainer ? _conditionsContainer : GetComponent<ConditionsContainer>();

            // Unity does not fix the Awake order between components, so Init here makes
            // AreRespected valid before the first UpdateView; the container's own guard stops
            // double gathering.
            _conditionsContainer.Init();
            _conditionsContainer.OnStateChanged += UpdateView;
            UpdateView();
        }

        private void OnDestroy()
        {
            _conditionsContainer.OnStateChanged -= UpdateView;
        }

        private void UpdateView()
        {
            ActivateDeactivate(_conditionsContainer.AreRespected);
        }
    }
}
