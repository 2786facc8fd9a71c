/*
 * Holds a boolean condition for a component and reports when it changes. Subclasses supply the
 * check and the AddHandlersImpl and RemoveHandlersImpl steps, which the public methods forward to.
 * RequireComponent makes Unity add a ConditionsContainer beside it.
 */
using System;
using UnityEngine;

namespace PrinoNo.CoreLib.Components.Conditions {
    [RequireComponent(typeof(ConditionsContainer))]
    public abstract class BaseConditionChecker : MonoBehaviour {
        public event Action OnStateChanged = () => { };
        public bool IsRespected { get; private set; }

        public void AddHandlers() => AddHandlersImpl();
        public void RemoveHandlers() => RemoveHandlersImpl();
        public void UpdateState() => UpdateStateImpl();

        protected void UpdateStateImpl() {
            var isConditionRespected = IsConditionRespected();

            // IsRespected starts false, so the event fires only on a real change, and a first
            // result of false raises nothing.
            if ( !IsRespected.Equals(isConditionRespected) ) {
                IsRespected = isConditionRespected;
                OnStateChanged?.Invoke();
            }
        }

        protected abstract void AddHandlersImpl();
        protected abstract void RemoveHandlersImpl();
        protected abstract bool IsConditionRespected();
    }
}
