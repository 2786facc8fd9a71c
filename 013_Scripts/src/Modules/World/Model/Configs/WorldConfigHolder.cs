/*
 * Config holder typed to WorldConfigData through the generic ConfigDataHolder base.
 */
using PrinoNo.ConfigLib.Components;

namespace CyveVik.App.Modules.World.Model.Configs
{
    public class WorldConfigHolder : ConfigDataHolder<WorldConfigData>
    {
    }
}
