/*
 * Builds one T for each closed type when the type's static fields are initialized.
 */
namespace PrinoNo.CoreLib.Patterns.Singleton {
    public abstract class LatentSingleton<T> where T : new() {
        protected static T Instance { get; } = new T();
    }
}
