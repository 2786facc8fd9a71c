/*
 * Base for components that switch two serialized lists of Behaviours in opposite directions:
 * EnableDisable(true) turns the first list on and the second off, and false does the reverse.
 */
using System.Collections.Generic;
using UnityEngine;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace PrinoNo.CoreLib.Components.Enablers {
    public abstract class BaseComponentsEnabler : MonoBehaviour {
        [SerializeField] protected List<Behaviour> _behavioursToEnable;
        [SerializeField] protected List<Behaviour> _behavioursToDisable;

        protected void EnableDisable(bool toEnable) {
            _behavioursToEnable.SetState(toEnable);
            _behavioursToDisable.SetState(!toEnable);
        }
    }
}
