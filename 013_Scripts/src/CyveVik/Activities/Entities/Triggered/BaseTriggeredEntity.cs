/*
 * Base for entities that act when their own gaze trigger fires. While enabled it listens to
 * GazeTriggerModel.OnWantTriggerAction, which reports any trigger. HandleTriggerAction is called
 * only when the reported trigger is this entity's _gazeTrigger.
 */
using CyveVik.App.Model.GazeTrigger;
using CyveVik.Activities.Entities.Triggered;
using CyveVik.App.Model.GazeTrigger.Interfaces;
using static CyveVik.App.Screens.Common.Popups.BasicPopups;
using CyveVik.App.Systems.GazeTriggering.Components;
using CyveVik.Core.Entities;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;
using UnityEngine;

namespace CyveVik.Activities.Entities.Triggered
{
    public abstract class BaseTriggeredEntity : BaseEntity
    {
        [SerializeField] protected BaseGazeTrigger _gazeTrigger;
        

        protected abstract void HandleTriggerAction();
        
        
        protected virtual void Awake()
        {
            if (_gazeTrigger == null)
            {
                // When none is assigned in the inspector, the first BaseGazeTrigger found on this
                // object or its children is used.
                _gazeTrigger = GetComponentInChildren<BaseGazeTrigger>();
            }
        }
        
        protected virtual void OnEnable()
        {
            GazeTriggerModel.OnWantTriggerAction += WantTriggerActionHandler;
        }

        protected virtual void OnDisable()
        {
            GazeTriggerModel.OnWantTriggerAction -= WantTriggerActionHandler;
        }

        private void WantTriggerActionHandler(IGazeTrigger gazeTrigger)
        {
            // The cast allows a reference comparison with the stored trigger, so events from other
            // entities' triggers are ignored.
            var castedGazeTrigger = (BaseGazeTrigger) gazeTrigger;
            
            if (castedGazeTrigger == _gazeTrigger) HandleTriggerAction();
        }
    }
}
