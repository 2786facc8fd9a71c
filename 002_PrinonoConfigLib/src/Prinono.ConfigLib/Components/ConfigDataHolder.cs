/*
 * Publishes HolderTarget into ConfigModel as the config for T on Awake and clears that type's
 * entry on OnDestroy.
 */
using PrinoNo.ConfigLib.Model;
using PrinoNo.CoreLib.Patterns.DataHolder;

namespace PrinoNo.ConfigLib.Components
{
    public abstract class ConfigDataHolder<T> : DataHolder<T> where T : new()
    {
        protected virtual void Awake()
        {
            ConfigModel.UpdateConfig(HolderTarget);
        }

        protected virtual void OnDestroy()
        {
            ConfigModel.ResetContainer<T>();
        }
    }
}
