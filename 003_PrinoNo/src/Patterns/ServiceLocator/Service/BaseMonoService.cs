/*
 * MonoBehaviour service that registers itself under TApi on Awake and unregisters TApi when
 * destroyed. Service returns the registered instance if there is one. Otherwise it returns an
 * existing TImpl in the scene, or else adds TImpl to a new GameObject named after that type, whose
 * Awake then registers it.
 */
using UnityEngine;

namespace PrinoNo.CoreLib.Patterns.ServiceLocator.Service {
    public abstract class BaseMonoService<TApi, TImpl> : MonoBehaviour, IService
            where TApi : IService
            where TImpl : MonoBehaviour, TApi {
        public static TApi Service => GetService();

        protected virtual void Awake() {
            Locator.ServiceLocator.Register<TApi>(this);
        }

        protected virtual void OnDestroy() {
            Locator.ServiceLocator.Unregister<TApi>();
        }

        private static TApi GetService() {
            if ( Locator.ServiceLocator.HasService<TApi>() ) {
                return Locator.ServiceLocator.Get<TApi>();
            }

            var impl = FindObjectOfType<TImpl>();

            return impl != null
                    ? impl
                    : new GameObject(typeof(TImpl).Name).AddComponent<TImpl>();
        }
    }
}
