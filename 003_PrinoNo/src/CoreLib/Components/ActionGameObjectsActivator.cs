/*
 * Exposes the base activator's protected toggle as a public method, so other code can switch both
 * object lists on demand.
 */
using UnityEngine;

namespace PrinoNo.CoreLib.Components.Activators
{
    [AddComponentMenu("PrinoNo/" + nameof(ActionGameObjectsActivator))]
    public class ActionGameObjectsActivator : BaseGameObjectsActivator
    {
        public void PerformActivateDeactivate(bool toActivate)
        {
            ActivateDeactivate(toActivate);
        }
    }
}
