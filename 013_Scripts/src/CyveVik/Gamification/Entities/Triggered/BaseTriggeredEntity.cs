/*
 * Base for entities that react to gaze. Every enabled instance subscribes to the shared
 * GazeTriggerModel.OnWantTriggerAction event and runs its subclass's HandleTriggerAction only when
 * the event's trigger is its own _gazeTrigger. Awake fills an unset _gazeTrigger from the
 * children, so overrides must call base before they use it.
 */
using UnityEngine;
using CyveVik.App.Model.GazeTrigger;
using CyveVik.App.Model.GazeTrigger.Interfaces;
using CyveVik.App.Systems.GazeTriggering.Components;
using CyveVik.Core.Entities;

namespace CyveVik.Gamification.Entities.Triggered {
    public abstract class BaseTriggeredEntity : BaseEntity {
        [SerializeField] protected BaseGazeTrigger _gazeTrigger;


        protected abstract void HandleTriggerAction();

        protected virtual void Awake() {
            if (_gazeTrigger == null) {
                _gazeTrigger = GetComponentInChildren<BaseGazeTrigger>();
            }
        }

        protected virtual void OnEnable() {
            GazeTriggerModel.OnWantTriggerAction += WantTriggerActionHandler;
        }

        protected virtual void OnDisable() {
            GazeTriggerModel.OnWantTriggerAction -= WantTriggerActionHandler;
        }

        private void WantTriggerActionHandler(IGazeTrigger gazeTrigger) {
            if (gazeTrigger == _gazeTrigger) {
                HandleTriggerAction();
            }
        }
    }
}
