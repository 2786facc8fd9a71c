/*
 * Holds two inspector-assigned GameObject lists and sets them to opposite states in one call.
 * Subclasses decide when to call it and with which flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace PrinoNo.CoreLib.Components.Activators
{
    public abstract class BaseGameObjectsActivator : MonoBehaviour
    {
        /// <summary>
        /// Data serialized under the names given in FormerlySerializedAs still loads into these
        /// fields.
        /// </summary>
        [FormerlySerializedAs("_gameObjectsToShow")] [SerializeField] protected List<GameObject> _gameObjectsToActivate;
        [FormerlySerializedAs("_gameObjectsToHide")] [SerializeField] protected List<GameObject> _gameObjectsToDeactivate;

        /// <summary>
        /// The flag goes to the first list and its negation to the second.
        /// </summary>
        protected void ActivateDeactivate(bool toActivate)
        {
            GameObjectUtil.SetState(_gameObjectsToActivate, toActivate);
            GameObjectUtil.SetState(_gameObjectsToDeactivate, !toActivate);
        }
    }
}
