/*
 * When its gaze trigger fires, this entity activates or deactivates the objects of the assigned
 * ActionGameObjectsActivator, according to _toActivate.
 */
using PrinoNo.CoreLib.Components.Activators;
using UnityEngine;

namespace CyveVik.Activities.Entities.Triggered
{
    public class ActivatorEntity : BaseTriggeredEntity
    {
        [SerializeField] private bool _toActivate = true;
        [SerializeField] private ActionGameObjectsActivator _gameObjectsActivator;
        

        protected override void HandleTriggerAction()
        {
            _gameObjectsActivator.PerformActivateDeactivate(_toActivate);
        }
    }
}
