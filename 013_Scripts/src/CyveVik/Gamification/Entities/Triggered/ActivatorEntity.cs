/*
 * Runs the configured activator when triggered, passing _toActivate (true by default), so the same
 * component can either activate or deactivate its targets.
 */
using UnityEngine;
using PrinoNo.CoreLib.Components.Activators;

namespace CyveVik.Gamification.Entities.Triggered {
    public class ActivatorEntity : BaseTriggeredEntity {
        [SerializeField] private bool _toActivate = true;

        [SerializeField] private ActionGameObjectsActivator _gameObjectsActivator = null;


        protected override void HandleTriggerAction() {
            _gameObjectsActivator.PerformActivateDeactivate(_toActivate);
        }
    }
}
