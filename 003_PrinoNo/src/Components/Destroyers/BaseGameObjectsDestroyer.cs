/*
 * Base for components that destroy a serialized list of GameObjects; subclasses decide when
 * DestroyAll runs.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PrinoNo.CoreLib.Components.Destroyers {
    public abstract class BaseGameObjectsDestroyer : MonoBehaviour {
        [SerializeField] protected List<GameObject> _gameObjectsToDestroy;

        protected void DestroyAll() => _gameObjectsToDestroy.ForEach(Destroy);
    }
}
