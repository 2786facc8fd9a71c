/*
 * Shares the gazed-at trigger and hit point as global state and relays requests to act on a
 * trigger to subscribers.
 */
using System;
using UnityEngine;
using CyveVik.App.Model.GazeTrigger.Interfaces;

namespace CyveVik.App.Model.GazeTrigger
{
    public static class GazeTriggerModel
    {
        public static event Action<IGazeTrigger> OnWantTriggerAction = _ => { };

        public static IGazeTrigger CurrentTrigger { get; private set; }
        public static Vector3 TriggerPoint { get; private set; }

        /// <summary>
        /// Setting the trigger or point raises no event.
        /// </summary>
        public static void ChangeCurrent(IGazeTrigger trigger)
        {
            CurrentTrigger = trigger;
        }

        public static void ChangeTriggerPoint(Vector3 triggerPoint)
        {
            TriggerPoint = triggerPoint;
        }

        public static void DispatchWantTriggerAction(IGazeTrigger trigger)
        {
            // The no-op default handler keeps this from failing with no subscribers.
            OnWantTriggerAction.Invoke(trigger);
        }
    }
}
