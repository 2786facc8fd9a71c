/*
 * Marker interface for the objects that ServiceLocator stores.
 */
namespace PrinoNo.CoreLib.Patterns.ServiceLocator.Service {
    public interface IService {
    }
}
