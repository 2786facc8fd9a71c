/*
 * Reuses instances of a prefab component. CreateOrActivate takes an item from the inactive list
 * through RemoveAndGetLast or instantiates a new one under the container, then activates it and
 * tracks it as active. Deactivate hides the item and moves it back to the inactive list. Init has
 * to run before the first instantiation, because it sets the prefab and container.
 */
using System.Collections.Generic;
using UnityEngine;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;

namespace PrinoNo.CoreLib.Patterns.Pool {
    public class Pool<T> where T : Component {
        private readonly List<T> _active = new List<T>();
        private readonly List<T> _inactive = new List<T>();

        private T _prefab;
        private Transform _container;

        public int NumActive => _active.Count;
        public int NumInactive => _inactive.Count;
        public bool IsInit { get; private set; }

        public void Init(T prefab, Transform container) {
            _prefab = prefab;
            _container = container;
            IsInit = true;
        }

        public T CreateOrActivate() {
            var t = _inactive.Count > 0
                    ? _inactive.RemoveAndGetLast()
                    : Object.Instantiate(_prefab, _container);

            t.gameObject.SetActive(true);

            _active.Add(t);
            return t;
        }

        public void Deactivate(T t) {
            t.gameObject.SetActive(false);

            _active.Remove(t);
            _inactive.Add(t);
        }
    }
}
