/*
 * Plain C# service that registers itself under TApi when it is constructed; Service returns the
 * registered instance or constructs a TImpl, which registers itself in turn.
 */
namespace PrinoNo.CoreLib.Patterns.ServiceLocator.Service {
    public abstract class BaseService<TApi, TImpl> : IService where TApi : IService where TImpl : TApi, new() {
        public static TApi Service => Locator.ServiceLocator.HasService<TApi>()
                ? Locator.ServiceLocator.Get<TApi>()
                : new TImpl();

        protected BaseService() {
            Locator.ServiceLocator.Register<TApi>(this);
        }

        ~BaseService() {
            Locator.ServiceLocator.Unregister<TApi>();
        }
    }
}
