/*
 * Caches components by type, so repeated lookups skip GetOrAddComponent.
 * MonoBehaviourWithComponentsContainer gives each behaviour its own cache, bound to its own
 * GameObject.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace PrinoNo.CoreLib.Patterns.ComponentsContainer {
    public class ComponentsContainer {
        private readonly Dictionary<Type, Component> _componentByType = new Dictionary<Type, Component>();

        public T GetOrAdd<T>(GameObject gameObject) where T : Component {
            var type = typeof(T);

            // Looks the component up again when the entry is missing or its component was
            // destroyed, because Unity's == treats destroyed objects as null. Entries are keyed by
            // type alone, so one container serves one GameObject.
            if ( !_componentByType.ContainsKey(type) || _componentByType[type] == null ) {
                _componentByType[type] = gameObject.GetOrAddComponent<T>();
            }

            return (T) _componentByType[type];
        }
    }

    public class MonoBehaviourWithComponentsContainer : MonoBehaviour {
        private readonly ComponentsContainer _componentsContainer = new ComponentsContainer();

        protected T GetOrAdd<T>() where T : Component => _componentsContainer.GetOrAdd<T>(gameObject);
    }
}
