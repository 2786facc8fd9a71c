using PrinoNo.EnumLib.Model.EnumAttributes;

namespace CyveVik.App.Modules.World.Model.EnumAttributes
{
    /// <summary>
    /// For special object enum container instances
    /// </summary>
    public class SpecialObjectEnumContainer : BaseEnumContainer<SpecialObjectEnumAttribute>
    {
    }

}
